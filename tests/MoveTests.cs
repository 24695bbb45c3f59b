/*
 * These tests check the hero's physics and controls during a run. Most begin from Running() and
 * read the hero's Rigidbody2D velocity, position, animator flag and collider size, either after
 * timed Engine.Run steps or after direct move calls. In these runs the hero moves at 25 units per
 * second and jumps at 20.
 */
using UnityEngine;
using Xunit;

// The hero's moves, through the example's scene.
public class MoveTests
{
	// A second run, past the first run's slow start.
	static Game Running()
	{
		Game g = new Game();
		g.mc.showGamePlay();
		g.gc.GameOver();
		g.mc.showGamePlay();
		// One frame lets the new run spawn its hero before the test looks it up.
		Engine.Frame();
		return g;
	}

	[Fact]
	public void TheHeroRunsAlongTheRoofAndTheCameraFollows()
	{
		Game g = Running();
		// After 0.5 s at 25 units per second the hero is between x 10 and 15, still on the roof at
		// y 0. The camera sits on the hero's CameraPos child, 40 units back.
		Engine.Run(0.5f);
		GameObject hero = Program.Hero();
		Assert.InRange(hero.transform.position.x, 10, 15);
		Assert.Equal(0, hero.transform.position.y, 2);
		Assert.Equal(25, hero.GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(hero.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().GetBool("Grounded"));
		Vector3 target = hero.transform.Find("CameraPos").position;
		Vector3 camera = Camera.main.transform.position;
		Assert.Equal(target.x, camera.x, 1);
		Assert.Equal(target.y, camera.y, 1);
		Assert.Equal(-40, camera.z);
	}

	[Fact]
	public void AJumpAtTheEdgeLandsOnTheNextRoof()
	{
		Game g = Running();
		// The test waits until the distance label shows a score of 1, then half a second more, so
		// the hero should stand on top of the second roof.
		Play.Run(3, () => g.Text("Canvas/GamePlayMenu/Distance").StartsWith("1 "));
		Engine.Run(0.5f);
		GameObject hero = Program.Hero();
		Bounds second = Program.Roofs()[1];
		Assert.Equal("Play", g.gc.GameState);
		Assert.InRange(hero.transform.position.x, second.min.x, second.max.x);
		Assert.Equal(second.max.y, hero.transform.position.y, 2);
	}

	[Fact]
	public void InTheAirJumpSpendsTheDoubleJumpsThenNoMore()
	{
		Game g = Running();
		Rigidbody2D body = Program.Hero().GetComponent<Rigidbody2D>();
		wsPlatformCharacter hero = Program.Hero().GetComponent<wsPlatformCharacter>();
		hero.move(new Vector2(1, 0), ButtonFlags.Jump);
		// A grounded jump sets the upward speed to 20.
		Assert.Equal(20, body.velocity.y, 1);
		body.velocity = new Vector2(25, -5);
		// Falling and raised 3 units off the roof, the hero spends a double jump and is back at
		// 20.
		hero.transform.position += new Vector3(0, 3, 0);
		hero.move(new Vector2(1, 0), ButtonFlags.Jump);
		Assert.Equal(20, body.velocity.y, 1);
		body.velocity = new Vector2(25, -5);
		// A further air jump changes nothing, since no double jumps are left.
		hero.move(new Vector2(1, 0), ButtonFlags.Jump);
		Assert.Equal(-5, body.velocity.y);
		// StopJump leaves a fall at -5 as it is, but halves a rise of 10 to 5.
		hero.move(new Vector2(1, 0), ButtonFlags.StopJump);
		Assert.Equal(-5, body.velocity.y);
		body.velocity = new Vector2(25, 10);
		hero.move(new Vector2(1, 0), ButtonFlags.StopJump);
		Assert.Equal(5, body.velocity.y);
	}

	[Fact]
	public void AgainstAWallTheHeroSlidesDownAndJumpsOff()
	{
		Game g = Running();
		// A copy of platforms[3] is placed far from the course at x 100000. The hero starts at x
		// 99985, just below the top, and runs into its side.
		GameObject wallRoof = (GameObject)Object.Instantiate(g.gc.platforms[3], new Vector3(100000, 0, 0), Quaternion.identity);
		GameObject hero = Program.Hero();
		hero.transform.position = new Vector3(99985, -5, 0);
		Engine.Run(1);
		Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
		// After 1 s the hero is held at x 99989.5 and slides down at between 1.5 and 3 units per
		// second.
		Assert.Equal(99989.5f, hero.transform.position.x, 1);
		Assert.InRange(body.velocity.y, -3, -1.5f);
		Input.Press("Jump");
		Engine.Run(0.1f);
		// A jump off the wall pushes away at -25 and upward, and 0.5 s later the hero runs forward
		// at 25 again.
		Assert.Equal(-25, body.velocity.x);
		Assert.True(body.velocity.y > 10);
		Engine.Run(0.5f);
		Assert.Equal(25, body.velocity.x);
	}

	[Fact]
	public void LeavingARespawnTriggerPutsTheHeroBackWhereItStarted()
	{
		Game g = Running();
		GameObject zone = new GameObject("Respawn Zone");
		BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		// The 20 by 10 trigger is centred on the start, so its right edge is at x 10. At 25 units
		// per second the hero crosses it at about 0.4 s, between the two checks.
		box.size = new Vector2(20, 10);
		zone.AddComponent<wsRespawnOnExit>();
		Engine.Run(0.3f);
		Assert.True(Program.Hero().transform.position.x > 5);
		Engine.Run(0.2f);
		Assert.True(Program.Hero().transform.position.x < 5);
		Assert.Equal(0, Program.Hero().transform.position.y, 1);
	}

	[Fact]
	public void ControlsJumpDashAndCrouchOnlyWhilePlaying()
	{
		Game g = Running();
		GameObject hero = Program.Hero();
		Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
		// While the state is Paused, jump input is ignored.
		g.gc.GameState = "Paused";
		Input.Press("Jump");
		Engine.Run(0.1f);
		Assert.Equal(0, body.velocity.y);
		g.gc.GameState = "Play";
		Input.Release("Jump");
		// Fire1 also jumps, and releasing it cuts the rise below 10.
		Input.Press("Fire1");
		Engine.Run(0.05f);
		Assert.True(body.velocity.y > 10);
		Input.Release("Fire1");
		Engine.Run(0.05f);
		Assert.True(body.velocity.y < 10);
		Engine.Run(1);
		// LeftBumper dashes, setting the speed to -50.
		Input.Press("LeftBumper");
		Engine.Run(0.05f);
		Assert.Equal(-50, body.velocity.x);
		// Holding Vertical at -1 crouches, shrinking the collider height from 2 to 1. A touch then
		// jumps and stands the hero back up.
		Input.SetAxis("Vertical", -1);
		Engine.Run(0.3f);
		Assert.Equal(1, hero.GetComponent<BoxCollider2D>().size.y);
		Input.SetAxis("Vertical", 0);
		Input.Touch(new Vector2(600, 100));
		Engine.Run(0.05f);
		Assert.True(body.velocity.y > 10);
		Assert.Equal(2, hero.GetComponent<BoxCollider2D>().size.y);
	}
}
