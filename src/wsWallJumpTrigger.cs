/*
 * Marks a wall: entering starts the character's wall slide and leaving detaches it, passing this
 * trigger so the character can ask which side the wall faces.
 */
using UnityEngine;
using Prime31.PIDController;


public class wsWallJumpTrigger : MonoBehaviour
{
	[SerializeField]
	bool leftFacingWall;


	void OnTriggerEnter2D( Collider2D other )
	{
		var character = other.gameObject.GetComponent<wsPlatformCharacter>();
		if( character == null )
			return;

        character.wallSlide( this );
	}


	void OnTriggerExit2D( Collider2D other )
	{
		var character = other.gameObject.GetComponent<wsPlatformCharacter>();
		if( character == null )
			return;

		character.detachFromWall( this );
	}

    public float getDirection()
	{
		// -1 for a left-facing wall, otherwise 1.
		return leftFacingWall ? -1 : 1;
	}

}// wsWallJumpTrigger
