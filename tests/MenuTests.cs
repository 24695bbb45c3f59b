/*
 * Each test builds a new Game and drives the menu controller g.mc and game controller g.gc through
 * their public methods. It then checks saved PlayerPrefs values, UI texts looked up by hierarchy
 * path, the GameState string and the lines gathered by g.Printed(). Engine.Frame and Engine.Run
 * move the scene forward, and Input fakes touches and keys. A bare g.Printed() call before an
 * action is relied on so that the following Contains check sees only what that action printed.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartReachesTheMainMenuWithTheFirstLaunchDefaults()
	{
		Game g = new Game();
		// A first start with no saved data lands on the main menu and seeds the counters: 10 gems,
		// 6 games to the next ad and 1500 meters to the next unlock.
		Assert.Equal("Main Menu", g.gc.GameState);
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		Assert.Equal(6, PlayerPrefs.GetInt("GamesToNextAd"));
		Assert.Equal(1500, PlayerPrefs.GetInt("metersToNextUnlock"));
		Assert.Equal("Levels 0/32", g.Text("Canvas/MainMenu/Main_Menu/Play Levels/Level Label"));
		Assert.Equal("Normal\nMode", g.Text("Canvas/MainMenu/Main_Menu/ModeButton/Text"));
		Assert.Equal("10", g.Text("Canvas/GemMenu/GemCount"));
		// The player is signed in during startup, without any menu action.
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void ASecondStartKeepsWhatTheFirstSaved()
	{
		Game g = new Game();
		// A 250 m run is saved at once, before Restart rebuilds the game from PlayerPrefs. The
		// unlock counter goes from 1500 to 1250, the ad counter from 6 to 5, and the high score
		// becomes 250.
		g.mc.showGameOver(250, 6);
		g.Restart();
		Assert.Equal(1250, PlayerPrefs.GetInt("metersToNextUnlock"));
		Assert.Equal(5, PlayerPrefs.GetInt("GamesToNextAd"));
		Assert.Equal(250, PlayerPrefs.GetInt("highScore"));
	}

	static string HeroName(Game g)
	{
		return g.Text("Canvas/CharacterSelectMenu/CharacterName");
	}

	/// <summary>
	/// This uses activeInHierarchy, so a button under an inactive parent counts as hidden.
	/// </summary>
	static bool Shown(Game g, string path)
	{
		return g.Find(path).activeInHierarchy;
	}

	[Fact]
	public void HeroSelectWrapsShowsTheButtonsAndKeepsTheChoice()
	{
		Game g = new Game();
		// The panel opens on Sprinter, which is owned, so Select shows and Buy is hidden.
		g.mc.ShowCharacterSelect();
		Engine.Frame();
		Assert.Equal("Sprinter - Jumps: 2", HeroName(g));
		Assert.True(Shown(g, "Canvas/CharacterSelectMenu/Select"));
		Assert.False(Shown(g, "Canvas/CharacterSelectMenu/Buy"));
		g.mc.ShiftCharacterRight();
		Assert.Equal("Hopper - Jumps: 3", HeroName(g));
		Assert.False(Shown(g, "Canvas/CharacterSelectMenu/Select"));
		// Two left shifts from Hopper pass Sprinter and wrap to the last hero, Robot, which is not
		// owned and shows a price label.
		g.mc.ShiftCharacterLeft();
		g.mc.ShiftCharacterLeft();
		Assert.Equal("Robot - Jumps: 4 - Power: 1100", HeroName(g));
		Assert.True(Shown(g, "Canvas/CharacterSelectMenu/Buy"));
		Assert.Equal("100", g.Text("Canvas/CharacterSelectMenu/Buy/Text"));
		// With only 10 gems the purchase opens the IAP menu and takes no gems.
		g.mc.BuyPremiumHero();
		Assert.True(g.mc.IAPMenu.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		// One right shift from Robot wraps forward to Sprinter, so the carousel wraps both ways.
		g.mc.ShiftCharacterRight();
		Assert.Equal("Sprinter - Jumps: 2", HeroName(g));
		g.mc.ShiftCharacterLeft();
		g.mc.ShiftCharacterLeft();
		// With 60 gems the purchase leaves 10, and the panel swaps Buy for Select.
		PlayerPrefs.SetInt("gems", 60);
		g.mc.BuyPremiumHero();
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		Assert.True(Shown(g, "Canvas/CharacterSelectMenu/Select"));
		Assert.False(Shown(g, "Canvas/CharacterSelectMenu/Buy"));
		// Selecting returns to the screen the hero panel was opened from: Main Menu the first time
		// and Level Select the second.
		g.mc.SelectCharacter();
		Engine.Frame();
		Assert.Equal("Main Menu", g.gc.GameState);
		g.mc.showLevelSelect();
		g.mc.ShowCharacterSelect();
		g.mc.SelectCharacter();
		Assert.Equal("Level Select", g.gc.GameState);
		// The chosen index, 3, survives a Restart, and the next run spawns the Ninja prefab.
		g.Restart();
		Assert.Equal(3, g.mc.selectedCharacter);
		g.mc.showGamePlay();
		Assert.Equal("Ninja(Clone)", Program.Hero().name);
	}

	[Fact]
	public void ASwipeAboveTheBottomOfTheScreenTurnsThePanelToAnotherHero()
	{
		Game g = new Game();
		g.mc.ShowCharacterSelect();
		Engine.Frame();
		// A drag from x 800 to 500 at height 100 leaves the hero unchanged. The same drag at
		// height 400 blanks the name while the panel turns, then shows Hopper 0.1 s after the
		// finger lifts.
		Input.Touch(new Vector2(800, 100));
		Engine.Frame();
		Input.Touch(new Vector2(500, 100));
		Engine.Frame();
		Assert.Equal("Sprinter - Jumps: 2", HeroName(g));
		Input.Lift();
		Engine.Run(0.1f);
		Input.Touch(new Vector2(800, 400));
		Engine.Frame();
		Input.Touch(new Vector2(500, 400));
		Engine.Frame();
		Assert.Equal("", HeroName(g));
		Input.Lift();
		Engine.Run(0.1f);
		Assert.Equal("Hopper - Jumps: 3", HeroName(g));
	}

	static GameObject LevelButton(Game g, int level)
	{
		// Level indices start at 0, but the buttons are named from "Level 1".
		return g.Find("Canvas/LevelSelectMenu/Scrollbar/Sliding Area/Level " + (level + 1));
	}

	[Fact]
	public void LevelSelectShowsTheLevelsAndBuysOrRefusesTheOnesAhead()
	{
		Game g = new Game();
		g.mc.showLevelSelect();
		// At the start, level 0 is open: it shows its name and 0%, is green and has the pointer.
		// Level 1 is offered for sale, and level 2 is locked and grey.
		Assert.Equal("1 Simple\n0%", LevelButton(g, 0).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(Color.green, LevelButton(g, 0).GetComponent<UnityEngine.UI.Image>().color);
		Assert.True(LevelButton(g, 0).transform.Find("Pointer").gameObject.activeSelf);
		Assert.True(LevelButton(g, 1).transform.Find("Buy").gameObject.activeSelf);
		Assert.True(LevelButton(g, 1).transform.Find("Cost").gameObject.activeSelf);
		Assert.True(LevelButton(g, 2).transform.Find("Lock").gameObject.activeSelf);
		Assert.Equal(Color.grey, LevelButton(g, 2).GetComponent<UnityEngine.UI.Image>().color);
		g.Printed();
		// Tapping a locked level only plays the error sound.
		g.mc.showSpecificLevel(2);
		Assert.Contains("sound: error", g.Printed());
		// Buying level 1 spends all 10 gems and sets levelUnlocked to 1. Level 0 then turns white
		// and level 2 becomes the one for sale.
		g.mc.showSpecificLevel(1);
		Assert.Equal(0, PlayerPrefs.GetInt("gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked"));
		Assert.Equal(Color.white, LevelButton(g, 0).GetComponent<UnityEngine.UI.Image>().color);
		Assert.True(LevelButton(g, 2).transform.Find("Buy").gameObject.activeSelf);
		// With 0 gems, level 2 opens the IAP menu instead and levelUnlocked stays 1.
		g.mc.showSpecificLevel(2);
		Assert.True(g.mc.IAPMenu.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked"));
		// Tapping an unlocked level starts it in level mode at that index.
		g.mc.showSpecificLevel(1);
		Assert.Equal("Play", g.gc.GameState);
		Assert.True(g.gc.levelMode);
		Assert.Equal(1, g.gc.level);
	}

	[Fact]
	public void ALevelIsLaidFromItsCourseAndPassingTheLastRooftopUnlocksTheNext()
	{
		Game g = new Game();
		LevelController lc = g.game.GetComponent<LevelController>();
		// Fifty double jumps let the hero clear the course without player input.
		g.gc.characters[0].GetComponent<wsPlatformCharacter>().doubleJumps = 50;
		g.mc.showLevelSelect();
		g.mc.showSpecificLevel(0);
		Engine.Frame();
		// The laid rooftops follow the LevelController values for level 0. The gap between roofs 0
		// and 1 equals GetPlatformSpacing(0, 0), and the top of roof 3 equals GetPlatformHeight(0,
		// 2), each to two decimals.
		Assert.Equal(lc.GetPlatformSpacing(0, 0), Program.Roofs()[1].min.x - Program.Roofs()[0].max.x, 2);
		Assert.Equal(lc.GetPlatformHeight(0, 2), Program.Roofs()[3].max.y, 2);
		// The run plays for up to 60 s until the state leaves Play, then waits 1.1 s for the end
		// menu to appear.
		Play.Run(60, () => g.gc.GameState != "Play");
		Engine.Run(1.1f);
		Assert.Equal("1 Simple", g.Text("Canvas/EndLevelMenu/Level Name"));
		Assert.Equal("Next level unlocked!", g.Text("Canvas/EndLevelMenu/BestScore/NextUnlock"));
		Assert.Equal("Best: 100%", g.Text("Canvas/EndLevelMenu/BestScore/Best"));
		Assert.True(g.Find("Canvas/EndLevelMenu/Next").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked"));
		Assert.Equal(5, PlayerPrefs.GetInt("GamesToNextAd"));
		g.mc.showNextLevel();
		Assert.Equal(1, g.gc.level);
		Assert.Equal("Play", g.gc.GameState);
	}

	[Fact]
	public void TheEndOfALevelTellsAFallARepeatAndTheLastLevelAndCountsToAnAd()
	{
		Game g = new Game();
		LevelController lc = g.game.GetComponent<LevelController>();
		// Half the level's distance shows 50% and the encouragement line, with no Next button.
		g.mc.showEndLevel(lc.GetLevelDistance(0) / 2, 0);
		Assert.Equal("Just a little further!", g.Text("Canvas/EndLevelMenu/BestScore/NextUnlock"));
		Assert.Equal("50%", g.Text("Canvas/EndLevelMenu/BestScore/Value"));
		Assert.False(g.Find("Canvas/EndLevelMenu/Next").activeSelf);
		// With levelUnlocked at 3, reaching the end of level 0 counts as a repeat.
		PlayerPrefs.SetInt("levelUnlocked", 3);
		g.mc.showEndLevel(lc.GetLevelDistance(0), 0);
		Assert.Equal("Level completed again!", g.Text("Canvas/EndLevelMenu/BestScore/NextUnlock"));
		int last = lc.GetLevelCount() - 1;
		PlayerPrefs.SetInt("levelUnlocked", last);
		// On the last level, 5 m past the distance still shows 100%. After three end screens the
		// ad counter has gone from 6 to 3.
		g.mc.showEndLevel(lc.GetLevelDistance(last) + 5, last);
		Assert.Equal("New levels soon!", g.Text("Canvas/EndLevelMenu/BestScore/NextUnlock"));
		Assert.Equal("100%", g.Text("Canvas/EndLevelMenu/BestScore/Value"));
		Assert.Equal(3, PlayerPrefs.GetInt("GamesToNextAd"));
		g.mc.showEndLevel(0, 0);
		g.mc.showEndLevel(0, 0);
		Assert.Equal(1, PlayerPrefs.GetInt("GamesToNextAd"));
		g.Printed();
		// The end screen after the counter reaches 1 shows an interstitial and resets the counter
		// to 4.
		g.mc.showEndLevel(0, 0);
		Assert.Contains("ads: interstitial shown", g.Printed());
		Assert.Equal(4, PlayerPrefs.GetInt("GamesToNextAd"));
	}

	[Fact]
	public void TheGemStoreShowsThePricesAndAddsGemsOnlyWhenPaid()
	{
		Game g = new Game();
		g.mc.PresentIAPMenu();
		// The prices come from the store catalogue when the menu opens.
		Assert.Equal("$1.99", g.Text("Canvas/IAPMenu/Cost1"));
		Assert.Equal("$7.99", g.Text("Canvas/IAPMenu/Cost3"));
		g.Printed();
		// Without a payment, BuyCoins plays the error sound and leaves the 10 gems as they were.
		g.mc.BuyCoins(1);
		Assert.Contains("sound: error", g.Printed());
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		IAP.paid = true;
		// Once IAP.paid is set, buying packs 1 to 3 adds 1800 gems, for 1810 in all. The third
		// pack is reported to analytics at its 7.99 price.
		g.mc.BuyCoins(1);
		g.mc.BuyCoins(2);
		g.mc.BuyCoins(3);
		Assert.Equal(1810, PlayerPrefs.GetInt("gems"));
		Assert.Contains("analytics: transaction T3 / In-Game Store / 7.99", g.Printed());
		g.mc.CloseIAPMenu();
		Assert.False(g.mc.IAPMenu.activeSelf);
	}

	[Fact]
	public void WithNoStoreTheGemStoreConnectsAgain()
	{
		Game g = new Game();
		// Restart runs the given action before startup, here emptying the catalogue. The store
		// menu then stays closed and a reconnect message is printed.
		g.Restart(() => IAP.catalogue.Clear());
		g.Printed();
		g.mc.PresentIAPMenu();
		Assert.False(g.mc.IAPMenu.activeSelf);
		Assert.Contains("Not Connected / Retrying Connection", g.Printed());
	}

	[Fact]
	public void TheFreeGemComesOnceEveryFourHours()
	{
		Game g = new Game();
		// The first collect takes the gems from 10 to 11. The timer then shows between 3 and 4
		// hours left as hh:mm:ss, and a second collect only plays the error sound.
		g.mc.collectBonusGem();
		Assert.Equal(11, PlayerPrefs.GetInt("gems"));
		Engine.Frame();
		Assert.Matches("^0[34]:[0-5][0-9]:[0-5][0-9]$", g.Text("Canvas/GemMenu/BonusGemButton/TimeRemainingText"));
		g.Printed();
		g.mc.collectBonusGem();
		Assert.Contains("sound: error", g.Printed());
		Assert.Equal(11, PlayerPrefs.GetInt("gems"));
		// Moving lastBonusGemTime 5 hours back, stored as DateTime.ToBinary text, makes the gem
		// free again.
		PlayerPrefs.SetString("lastBonusGemTime", DateTime.Now.AddHours(-5).ToBinary().ToString());
		Engine.Frame();
		Assert.Equal("FREE NOW!", g.Text("Canvas/GemMenu/BonusGemButton/TimeRemainingText"));
		g.mc.collectBonusGem();
		Assert.Equal(12, PlayerPrefs.GetInt("gems"));
	}

	[Fact]
	public void TheLeaderboardShowsTheScoresOrSignsInAndRateOpensTheStorePage()
	{
		Game g = new Game();
		g.mc.showGameOver(250, 6);
		g.Printed();
		g.mc.ShowLeaderboard();
		// The 250 m best is reported under the normal distance leaderboard ID.
		Assert.Contains("LEADERBOARD_NORMAL_DISTANCE_ID: 250", g.Printed());
		Social.localUser.authenticated = false;
		// When the player is signed out, ShowLeaderboard signs in first.
		g.mc.ShowLeaderboard();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("signed in", g.Printed());
		g.mc.ShowRating();
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=", g.Printed());
	}

	[Fact]
	public void TheBackKeyMovesTheGameBackFromTheMainMenuAndLeavesTheGameOverMenu()
	{
		Game g = new Game();
		g.Printed();
		// Escape on the main menu sends the Android activity to the background.
		Input.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack", g.Printed());
		g.mc.showGamePlay();
		g.gc.GameOver();
		// Escape on the game-over screen goes to the main menu and reports that screen.
		Input.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("Main Menu", g.gc.GameState);
		Assert.Contains("analytics: screen Main Menu", g.Printed());
	}

	[Fact]
	public void TheScreensAndEventsReachTheAnalytics()
	{
		Game g = new Game();
		Assert.Contains("analytics: screen Main Menu", g.Printed());
		g.mc.ShowCharacterSelect();
		g.mc.SelectCharacter();
		g.mc.showGamePlay();
		g.mc.showLevelSelect();
		string printed = g.Printed();
		Assert.Contains("analytics: screen Hero Select", printed);
		// Selecting reports the hero's name, and starting a run reports the hero's index.
		Assert.Contains("analytics: event Select Hero / Select Character / Sprinter / 1", printed);
		Assert.Contains("analytics: event Start Game / Click / Hero#0 / 1", printed);
		Assert.Contains("analytics: screen Game Play", printed);
		Assert.Contains("analytics: screen Level Select", printed);
	}
}
