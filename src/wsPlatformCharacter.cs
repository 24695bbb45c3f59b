/*
 * Drives a platformer character through its Rigidbody2D, using the input passed to each move call.
 * Each call tests for ground under the collider, shrinks the box while crouching, sets velocity
 * for running, dashing and wall sliding, and adds an upward force to jump. Wall triggers register
 * and clear themselves through wallSlide and detachFromWall. respawn returns the character to
 * where Start found it.
 */
using UnityEngine;


[RequireComponent( typeof( Rigidbody2D ) )]
public class wsPlatformCharacter : MonoBehaviour
{
	public float maxSpeed = 25f;
	public float jumpForce = 3000f;
	public int doubleJumps = 1;
	public float dashSpeed = 50f;
	public float dashTime = 0.2f;
	public float wallJumpTime = 0.3f;
	public float wallSlideSpeed = 2f;
	public Transform modelTransform;
	public AudioClip fallingSound;
	public AudioClip heroSound;

	private Rigidbody2D body;
	private BoxCollider2D box;
	private Vector2 standingSize;
	private Vector2 standingOffset;
	private Vector3 startPosition;
	private int jumpsLeft;
	private wsWallJumpTrigger wall;
	// while above 0 a dash or a wall jump carries the character and running does not steer
	private float steerLock;


	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		box = GetComponent<BoxCollider2D>();
		standingSize = box.size;
		standingOffset = box.offset;
	}


	void Start()
	{
		startPosition = transform.position;
	}


	// a disabled character, such as a menu's hero, stands still
	void OnEnable()
	{
		body.isKinematic = false;
	}


	void OnDisable()
	{
		body.isKinematic = true;
		body.velocity = Vector2.zero;
	}


	// MARK: - movement

	public void move( Vector2 direction, ButtonFlags flags )
	{
		var feet = box.bounds;
		// Ground is any collider in a thin strip 0.01 to 0.1 below the box's bottom, inset 0.05
		// from each side.
		var grounded = Physics2D.OverlapArea( new Vector2( feet.min.x + 0.05f, feet.min.y - 0.1f ), new Vector2( feet.max.x - 0.05f, feet.min.y - 0.01f ) ) != null;
		var crouch = ( flags & ButtonFlags.Crouch ) != 0;

		box.size = new Vector2( standingSize.x, crouch ? standingSize.y / 2 : standingSize.y );
		// Crouching halves the height and lowers the offset by half the lost height, so the bottom
		// stays put. Example: the hero's 1 by 2 box at offset 1 becomes height 1 at offset 0.5,
		// still starting at 0.
		box.offset = new Vector2( standingOffset.x, standingOffset.y - ( standingSize.y - box.size.y ) / 2 );

		var animator = modelTransform.GetComponent<Animator>();
		animator.SetBool( "Grounded", grounded );
		animator.SetBool( "Crouch", crouch );

		if( grounded )
			jumpsLeft = doubleJumps;

		var velocity = body.velocity;
		// The lock counts down by deltaTime on every call. Running steers only once it has run
		// out; a dash sets it to dashTime and a wall jump to wallJumpTime.
		steerLock -= Time.deltaTime;
		if( steerLock <= 0 )
			velocity.x = direction.x * maxSpeed;

		if( ( flags & ( ButtonFlags.DashLeft | ButtonFlags.DashRight ) ) != 0 )
		{
			velocity.x = ( ( flags & ButtonFlags.DashLeft ) != 0 ? -dashSpeed : dashSpeed );
			steerLock = dashTime;
		}

		// held to the wall, sliding slowly down
		if( wall != null && steerLock <= 0 )
			velocity.y = Mathf.Max( velocity.y, -wallSlideSpeed );

		if( ( flags & ButtonFlags.StopJump ) != 0 && velocity.y > 0 )
			velocity.y /= 2;

		var jump = ( flags & ButtonFlags.Jump ) != 0;
		// A wall jump spends no jump: it pushes away at maxSpeed in the wall's direction and locks
		// steering. Any other air jump spends one of jumpsLeft; with doubleJumps 1, "jumpsLeft-- >
		// 0" allows exactly one.
		if( jump && wall != null && !grounded )
		{
			velocity.x = wall.getDirection() * maxSpeed;
			steerLock = wallJumpTime;
		}
		else if( jump && !grounded )
			jump = jumpsLeft-- > 0;

		// Vertical speed is zeroed before the force is added, so a jump made while falling rises
		// as high as one made from rest.
		if( jump )
			velocity.y = 0;
		body.velocity = velocity;
		if( jump )
			body.AddForce( Vector2.up * jumpForce );
	}


	public void wallSlide( wsWallJumpTrigger trigger )
	{
		wall = trigger;
	}


	public void detachFromWall( wsWallJumpTrigger trigger )
	{
		// Only the trigger currently held can clear it, so leaving an old wall after touching a
		// new one keeps the new one.
		if( wall == trigger )
			wall = null;
	}


	public void respawn()
	{
		transform.position = startPosition;
		body.velocity = Vector2.zero;
	}

}// wsPlatformCharacter
