using UnityEngine;

public class LightFlash : MonoBehaviour
{

	Light directionalLight;

	public int flashCount = 3;

	float flashDuration;
	bool finishedFlashing;
	float origIntensity;
	int flashTimes;

	// Use this for initialization
	void Start()
	{
		flashTimes = 0;
		flashDuration = 0.3f;

		finishedFlashing = false;

		// Finds the scene object by its exact name and starts it at intensity 8, so the first
		// bright phase begins at once.
		directionalLight = GameObject.Find("Directional Light").GetComponent<Light>();
		origIntensity = directionalLight.intensity;
		directionalLight.intensity = 8;
	}

	// Update is called once per frame
	void Update()
	{

		if (finishedFlashing)
			return;

		if (flashDuration < 0f)
		{
			// back at the original intensity, so flash again
			if (directionalLight.intensity - origIntensity < 0.05f)
			{
				directionalLight.intensity = 8;
			}
			else
			{
				directionalLight.intensity = origIntensity;
				// A flash is counted only when its bright phase is restored to the original, so
				// with flashCount 3 the light ends at its original intensity.
				flashTimes++;
			}

			flashDuration = 0.3f;

			if (flashTimes >= flashCount)
				finishedFlashing = true;
		}
		else
		{
			// Counts down the 0.3-second phase; each expiry toggles between bright and original.
			flashDuration -= Time.deltaTime;
		}

	}
}
