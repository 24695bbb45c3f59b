/*
 * Checks end-of-run behaviour of the example's scene, each test on a fresh Game with its own
 * preferences file. Tests call MenuController methods directly or advance frames with Engine and
 * Play, then read menu texts, saved PlayerPrefs, Social.reported and the captured console output.
 * Printed() is called before an action to empty that output, so the Contains checks after it see
 * only what that action printed. Fallen builds the start for the revive tests: a scripted run past
 * nine rooftops, then the hero moved far below them.
 */
using UnityEngine;
using Xunit;

// Game over, revive, the score lines, day and night, and music, through the example's scene.
public class EndTests
{
	static string NextUnlock(Game g)
	{
		return g.Text("Canvas/GameOverMenu/Main_Menu/BestScore/NextUnlock");
	}

	[Fact]
	public void GameOverShowsTheScoresCountsDownToTheNextHeroAndReportsThem()
	{
		Game g = new Game();
		// The metres toward the next hero add up over games: 250 leaves 1250, another 100 leaves
		// 1150, and 1200 more passes the mark.
		g.mc.showGameOver(250, 6);
		Assert.Equal("New High Score!", g.mc.endMenuBestText.text);
		Assert.Equal("6 - 250m", g.mc.endMenuScoreText.text);
		Assert.Equal("1250m to next hero!", NextUnlock(g));
		Assert.Equal(250, Social.reported["LEADERBOARD_NORMAL_DISTANCE_ID"]);
		Assert.Equal(6, Social.reported["LEADERBOARD_NORMAL_ROOFTOPS_ID"]);
		Assert.Equal(100, Social.reported["ACHIEVEMENT_200M_ID"]);
		g.mc.showGameOver(100, 2);
		Assert.Equal("Last: 6 Best: 6", g.mc.endMenuBestText.text);
		Assert.Equal("1150m to next hero!", NextUnlock(g));
		// Social keeps only the best value, so the 100m game leaves the distance board at 250.
		Assert.Equal(250, Social.reported["LEADERBOARD_NORMAL_DISTANCE_ID"]);
		// The unlock adds one gem (the asserts imply 10 before) and sets the next mark to 3000;
		// the second unlock adds three, 11 to 14, and with charUnlock at 2 a further 3000 unlocks
		// nothing.
		g.mc.showGameOver(1200, 15);
		Assert.Equal("New hero unlocked! +1 gem!", NextUnlock(g));
		Assert.Equal(3000, PlayerPrefs.GetInt("metersToNextUnlock"));
		Assert.Equal(1, PlayerPrefs.GetInt("charUnlock"));
		Assert.Equal(11, PlayerPrefs.GetInt("gems"));
		Assert.True(Social.reported.ContainsKey("ACHIEVEMENT_1000M_ID"));
		g.mc.showGameOver(3000, 25);
		Assert.Equal("New hero unlocked! +3 gems!", NextUnlock(g));
		Assert.Equal(14, PlayerPrefs.GetInt("gems"));
		g.mc.showGameOver(3000, 1);
		Assert.Equal("Try more premium heroes!", NextUnlock(g));
		Assert.Equal(2, PlayerPrefs.GetInt("charUnlock"));
	}

	[Fact]
	public void GameOversCountDownToAnAdAndWiggleTheGemsButtonBelowFour()
	{
		Game g = new Game();
		Animator gems = g.Find("Canvas/GemMenu/BuyGemsButton").GetComponent<Animator>();
		g.mc.showGameOver(10, 0);
		g.mc.showGameOver(10, 0);
		// The counter drops by one per game, 6 to 4 after two; the third game, at 3, starts the
		// wiggle.
		Assert.Equal(4, PlayerPrefs.GetInt("GamesToNextAd"));
		Assert.False(gems.GetBool("Wiggle"));
		g.mc.showGameOver(10, 0);
		Assert.True(gems.GetBool("Wiggle"));
		for (int i = 0; i < 3; i++)
			g.mc.showGameOver(10, 0);
		Assert.Equal(0, PlayerPrefs.GetInt("GamesToNextAd"));
		g.Printed();
		// At 0 the next game shows the interstitial and resets the counter to 6, so the game after
		// it shows none.
		g.mc.showGameOver(10, 0);
		Assert.Contains("ads: interstitial shown", g.Printed());
		Assert.Equal(6, PlayerPrefs.GetInt("GamesToNextAd"));
		g.mc.showGameOver(10, 0);
		Assert.DoesNotContain("ads: interstitial shown", g.Printed());
	}

	// A run of more than eight rooftops, after four games, that falls.
	static Game Fallen(int gems)
	{
		Game g = new Game();
		PlayerPrefs.SetInt("GameCount", 4);
		PlayerPrefs.SetInt("gems", gems);
		// Fifty double jumps keep the scripted run alive until the distance text reads nine
		// rooftops; y -36 lies below every roof.
		g.gc.characters[0].GetComponent<wsPlatformCharacter>().doubleJumps = 50;
		g.mc.showGamePlay();
		Play.Run(60, () => g.Text("Canvas/GamePlayMenu/Distance").StartsWith("9 "));
		Program.Hero().transform.position = new Vector3(Program.Hero().transform.position.x, -36, 0);
		Engine.Run(1.1f);
		return g;
	}

	[Fact]
	public void AReviveSpendsSixGemsAndPutsTheHeroBackOnTheNearestRooftopOnce()
	{
		Game g = Fallen(10);
		Assert.Equal("Continue", g.gc.GameState);
		Assert.True(g.mc.reviveMenu.activeSelf);
		Assert.Equal("6", g.Text("Canvas/ReviveMenu/CountDown"));
		// Six of the ten gems are spent, leaving 4, and a three-second countdown runs before Play
		// resumes.
		g.mc.ContinueGame();
		Engine.Frame();
		Assert.Equal(4, PlayerPrefs.GetInt("gems"));
		Assert.Equal("Reviving", g.gc.GameState);
		Assert.Equal("3", g.Text("Canvas/GamePlayMenu/ReviveCountDown"));
		Vector3 at = Program.Hero().transform.position;
		// The hero stands less than one unit right of some roof's left edge and less than one unit
		// above its top.
		Assert.True(Program.Roofs().Exists(r => r.min.x < at.x && at.x < r.min.x + 1 && r.max.y < at.y && at.y < r.max.y + 1));
		Engine.Run(3);
		Assert.Equal("Play", g.gc.GameState);
		Assert.Contains("music: ", g.Printed());
		Program.Hero().transform.position = new Vector3(at.x, -36, 0);
		Engine.Run(1.1f);
		Assert.Equal("GameOver", g.gc.GameState);
	}

	[Fact]
	public void WithTooFewGemsTheReviveOpensTheStoreAndTheCountRunsOut()
	{
		Game g = Fallen(5);
		g.mc.ContinueGame();
		Assert.True(g.mc.IAPMenu.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("gems"));
		// Continue still holds at 29.5 seconds and is GameOver by 30.5, bounding when the
		// countdown runs out.
		Engine.Run(29.5f);
		Assert.Equal("Continue", g.gc.GameState);
		Engine.Run(1);
		Assert.Equal("GameOver", g.gc.GameState);
	}

	[Fact]
	public void TheScoreLinesStandAtTheBestAndLastRunAndSoundWhenCrossed()
	{
		Game g = new Game();
		PlayerPrefs.SetInt("highScore", 30);
		PlayerPrefs.SetInt("lastScore", 10);
		g.mc.showGamePlay();
		Engine.Frame();
		Assert.Equal(30, GameObject.Find("HighScoreLine(Clone)").transform.position.x);
		Assert.Equal(10, GameObject.Find("LastRunLine(Clone)").transform.position.x);
		g.Printed();
		// The hero past x 12 has crossed the last-run line at 10 but not the best line at 30.
		Play.Run(20, () => Program.Hero().transform.position.x > 12);
		Assert.Contains("sound: last run crossed", g.Printed());
		g.mc.showLevelGamePlay();
		Engine.Frame();
		Assert.Null(GameObject.Find("HighScoreLine(Clone)"));
		Assert.Null(GameObject.Find("LastRunLine(Clone)"));
	}

	[Fact]
	public void DayTurnsToNightAndBackWithTheirSoundsAndTextColours()
	{
		Game g = new Game();
		Light light = GameObject.Find("Directional Light").GetComponent<Light>();
		g.Printed();
		// Twenty seconds bring night's sound and 3.1 more dim the light to about 0; the same again
		// brings day and a light of about 1.
		Engine.Run(20);
		Assert.Contains("sound: night", g.Printed());
		Assert.Equal(Color.white, g.gc.distanceUI.color);
		Engine.Run(3.1f);
		Assert.False(g.gc.dayToNight);
		Assert.Equal(0, light.intensity, 1);
		Engine.Run(20);
		Assert.Contains("sound: day", g.Printed());
		Assert.Equal(Color.black, g.gc.modeUI.color);
		Engine.Run(3.1f);
		Assert.True(g.gc.dayToNight);
		Assert.Equal(1, light.intensity, 1);
	}

	[Fact]
	public void WithTheMusicOffARunPlaysNoTrack()
	{
		Game g = new Game();
		g.mc.ToggleMusic();
		Assert.False(g.Find("Canvas/GemMenu/MusicToggle/On").activeSelf);
		Assert.True(g.Find("Canvas/GemMenu/MusicToggle/Off").activeSelf);
		g.Printed();
		g.mc.showGamePlay();
		Assert.DoesNotContain("music: ", g.Printed());
		g.mc.ToggleMusic();
		Assert.True(g.Find("Canvas/GemMenu/MusicToggle/On").activeSelf);
		g.mc.showGamePlay();
		Assert.Contains("music: ", g.Printed());
	}
}
