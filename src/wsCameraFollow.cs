using UnityEngine;


public class wsCameraFollow : MonoBehaviour
{
	public Transform target;


	// follows the target in x and y and keeps its own z
	void LateUpdate()
	{
		if( target == null )
			return;

		transform.position = new Vector3( target.position.x, target.position.y, transform.position.z );
	}

}// wsCameraFollow
