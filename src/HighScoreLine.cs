using UnityEngine;

/// <summary>
/// Plays crossingSound when an object tagged Player enters this line's trigger.
/// </summary>
public class HighScoreLine : MonoBehaviour {

    public AudioClip crossingSound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("beat last run");
            AudioSource.PlayClipAtPoint(crossingSound, Vector3.zero);
        }
    }
}
