/*
 * Respawns any character that leaves this trigger; other colliders are ignored.
 */
using UnityEngine;


public class wsRespawnOnExit : MonoBehaviour
{


	void OnTriggerExit2D( Collider2D other )
	{
		var character = other.gameObject.GetComponent<wsPlatformCharacter>();
		if( character != null )
			character.respawn();
	}
}
