/*
 * Turns player input into button flags and passes them to the character once per physics step,
 * only while the game controller's state is "Play". Update merges presses with bitwise OR, and
 * FixedUpdate sends them with a fixed rightward direction, then clears them.
 */
using System;
using UnityEngine;

using Prime31;
using Prime31.StateMachine;


public enum ButtonFlags
{
	Crouch = 1 << 0,
	Jump = 1 << 1,
	DashLeft = 1 << 2,
	DashRight = 1 << 3,
	Run = 1 << 4,
	StopJump = 1 << 5,
}


[Flags]
public enum Abilities
{
	Jump = 1 << 0,
	DoubleJump = 1 << 1,
	LedgeGrab = 1 << 2,
	Crouch = 1 << 3,
	WallJump = 1 << 4,
	AirControl = 1 << 5,
	LedgeTeeter = 1 << 6,
	LedgeJump = 1 << 7,
	PassThroughPlatforms = 1 << 8,
	AirDash = 1 << 9,
	Run = 1 << 10,
	WallSlide = 1 << 11
}


[RequireComponent( typeof( wsPlatformCharacter ) )]
public class wsPlatformer2DUserControl : MonoBehaviour
{
	private wsPlatformCharacter character;
	/// <summary>
	/// Bits stay set until FixedUpdate clears them, so a press in a frame with no physics step
	/// still reaches the character exactly once.
	/// </summary>
	private ButtonFlags buttonFlags;
    public string CharacterName;
    public int GemCost = 50;
    GameController gc;
	
	void Awake()
	{
		character = GetComponent<wsPlatformCharacter>();
	}

	void Start()
	{
		gc = GameObject.FindObjectOfType<GameController> ();
	}

    void Update()
	{
        if (gc.GameState != "Play") {
			return;
		}

		// button checks are in Update while all movement related code must be in FixedUpdate
		if( Input.GetButtonDown( "Jump" ) || Input.GetButtonDown( "Fire1" ) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
			buttonFlags |= ButtonFlags.Jump;

		// A tap that starts and ends before the next physics step sets both Jump and StopJump.
		if( Input.GetButtonUp( "Jump" ) || Input.GetButtonUp( "Fire1" ) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            buttonFlags |= ButtonFlags.StopJump;

		if( Input.GetButtonDown( "LeftBumper" ) )
			buttonFlags |= ButtonFlags.DashLeft;

		if( Input.GetButtonDown( "RightBumper" ) )
			buttonFlags |= ButtonFlags.DashRight;
	}


	// MARK: - FixedUpdate

	void FixedUpdate()
	{
		if (gc.GameState != "Play") {
			return;
		}

		// x is always 1, so the character keeps moving right; a vertical axis of -0.5 makes y
		// negative and adds Crouch.
		var direction = new Vector2( 1, Input.GetAxis( "Vertical" ) );

		if( direction.y < 0 )
			buttonFlags |= ButtonFlags.Crouch;

		character.move( direction, buttonFlags );
		buttonFlags = 0;
	}

}// wsPlatformer2DUserControl
