using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shakeDuration = 0.5f;
    public float shakeAmount = 0.3f;

    private float shakeTimer;
    private Vector3 offset;

    public void Shake()
    {
        shakeTimer = shakeDuration;
    }

    // The last frame's offset comes off first, so the camera is left where it was.
    void Update()
    {
        transform.position = transform.position - offset;
        offset = Vector3.zero;
    }

    void LateUpdate()
    {
        if (shakeTimer <= 0)
            return;

        shakeTimer -= Time.deltaTime;
        offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        transform.position += offset;
    }
}
