/*
 * These tests play whole runs through the scene and read the distance label, the cloned objects in
 * Engine.objects, Time.timeScale and PlayerPrefs. Play.Run advances play until its callback
 * returns true or the time limit ends. MusicPlaying reports whether any AudioSource on the
 * children of g.game is playing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A run: the rooftops, scoring, random events, easy mode and a fall, through the example's scene.
public class RunTests
{
	static bool MusicPlaying(Game g)
	{
		foreach (Transform track in g.game.transform)
			if (track.GetComponent<AudioSource>().isPlaying)
				return true;
		return false;
	}

	[Fact]
	public void ARunLaysFiveRooftopsPlaysMusicAndStartsSlowUntilTheFirstJump()
	{
		Game g = new Game();
		g.gc.characters[0].GetComponent<wsPlatformCharacter>().doubleJumps = 50;
		g.mc.showGamePlay();
		Engine.Frame();
		Assert.Equal(5, Program.Roofs().Count);
		Assert.Equal(new Vector3(0, 0, 0), Program.Hero().transform.position);
		Assert.True(MusicPlaying(g));
		// Until the first jump the game runs at 0.05 time scale. The distance label has the form
		// "score - meters m".
		Engine.Run(0.3f);
		Assert.Equal(0.05f, Time.timeScale);
		Assert.Matches("^0 - [0-9]+m$", g.Text("Canvas/GamePlayMenu/Distance"));
		Play.Run(20, () => Time.timeScale == 1);
		Assert.True(Program.Hero().GetComponent<Rigidbody2D>().velocity.y > 0);
		Play.Run(3);
		Assert.Equal("Play", g.gc.GameState);
		Assert.False(g.Find("Canvas/GamePlayMenu/Instructions").activeSelf);
	}

	[Fact]
	public void ALongRunScoresRooftopsLaysSpecialOnesAndBringsRandomEvents()
	{
		Game g = new Game();
		g.gc.characters[0].GetComponent<wsPlatformCharacter>().doubleJumps = 50;
		g.mc.showGamePlay();
		List<int> specialsAt = new List<int>();
		List<float> eventsAt = new List<float>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		float time = 0;
		Play.Run(60, () =>
		{
			// Each frame adds the frame's time, parses the score in front of the first space, and
			// records each newly seen clone. Special rooftops are logged with the score at which
			// they appear, and LightFlash events with the time.
			time += Time.deltaTime;
			int score;
			int.TryParse(g.Text("Canvas/GamePlayMenu/Distance").Split(' ')[0], out score);
			foreach (GameObject o in Engine.objects)
				if (seen.Add(o) && o.name.EndsWith("(Clone)"))
				{
					if (o.name.StartsWith("Water Tower") || o.name.StartsWith("Crane"))
						specialsAt.Add(score);
					if (o.GetComponent<LightFlash>() != null)
						eventsAt.Add(time);
				}
			return score >= 17 && eventsAt.Count >= 2;
		});
		Assert.Equal("Play", g.gc.GameState);
		// Special rooftops appear at scores 6 and 16. The first event comes 15 to 25.1 s in and
		// the next one 8 to 16.1 s later. Five rooftops remain, so old ones are removed as new
		// ones are laid.
		Assert.Equal(new[] { 6, 16 }, specialsAt);
		Assert.InRange(eventsAt[0], 15, 25.1f);
		Assert.InRange(eventsAt[1] - eventsAt[0], 8, 16.1f);
		Assert.Equal(5, Program.Roofs().Count);
	}

	[Fact]
	public void ALightFlashFlashesTheLightThreeTimes()
	{
		Game g = new Game();
		Light light = GameObject.Find("Directional Light").GetComponent<Light>();
		Object.Instantiate(g.gc.randomEvents[0]);
		int flashes = 0;
		bool bright = false;
		for (int i = 0; i < 240; i++)
		{
			Engine.Frame();
			// Each rise to intensity 8 counts as one flash, and after 240 frames the light is back
			// at 1.
			if (light.intensity == 8 && !bright)
				flashes++;
			bright = light.intensity == 8;
		}
		Assert.Equal(3, flashes);
		Assert.Equal(1, light.intensity);
	}

	[Fact]
	public void EasyModeTogglesAndRunsFasterWithItsOwnBest()
	{
		Game g = new Game();
		g.mc.ModeToggle();
		Assert.Equal("Easy\nMode:\nOn", g.Text("Canvas/MainMenu/Main_Menu/ModeButton/Text"));
		Assert.True(g.Find("Canvas/MainMenu/Main_Menu/ModeButton/OnIndicator").GetComponent<UnityEngine.UI.Image>().enabled);
		g.mc.showGamePlay();
		Engine.Frame();
		// Easy mode raises maxSpeed from 25 to 35 and shows the mode indicator during play.
		Assert.Equal(35, Program.Hero().GetComponent<wsPlatformCharacter>().maxSpeed);
		Assert.True(g.gc.modeUI.gameObject.activeSelf);
		// A fall at x 300 saves an easy best of 300 to 310 and leaves the normal best at 0.
		Program.Hero().transform.position = new Vector3(300, -36, 0);
		Engine.Run(1.2f);
		Assert.Equal("GameOver", g.gc.GameState);
		Assert.InRange(PlayerPrefs.GetInt("highScoreEasy"), 300, 310);
		Assert.Equal(0, PlayerPrefs.GetInt("highScore"));
		g.mc.showMainMenu();
		g.mc.ModeToggle();
		Assert.Equal("Normal\nMode", g.Text("Canvas/MainMenu/Main_Menu/ModeButton/Text"));
		Assert.False(g.Find("Canvas/MainMenu/Main_Menu/ModeButton/OnIndicator").GetComponent<UnityEngine.UI.Image>().enabled);
		g.mc.showGamePlay();
		Engine.Frame();
		Assert.Equal(25, Program.Hero().GetComponent<wsPlatformCharacter>().maxSpeed);
		Assert.False(g.gc.modeUI.gameObject.activeSelf);
	}

	[Fact]
	public void AFallEndsTheRunWithTheFallingSoundAndASecondLaterTheGameOverMenu()
	{
		Game g = new Game();
		g.mc.showGamePlay();
		Engine.Frame();
		g.Printed();
		// At y -36 the hero has fallen, so the next frame switches to Ending, plays the falling
		// sound and stops the music. The game-over menu follows between 0.9 and 1.1 s later.
		Program.Hero().transform.position = new Vector3(0, -36, 0);
		Engine.Frame();
		Assert.Equal("Ending", g.gc.GameState);
		Assert.Contains("sound: falling", g.Printed());
		Assert.False(MusicPlaying(g));
		Engine.Run(0.9f);
		Assert.Equal("Ending", g.gc.GameState);
		Engine.Run(0.2f);
		Assert.Equal("GameOver", g.gc.GameState);
		Assert.True(g.mc.gameOverMenu.activeSelf);
	}
}
