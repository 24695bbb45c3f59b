// The example host's scene: what the game's scene would hold, built in code with blank
// placeholders and no art. Prefabs stay under the inactive "Prefabs" holder.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes the whole scene. Rooftop, Hero, Line and the lightning all build under prefabs, so
/// they are valid only after Build has set it.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The holder under which every template is built. Because it is inactive, a template's scripts
	/// get no Awake, OnEnable or Start until a copy is made.
	/// </summary>
	static Transform prefabs;

	// Creates each missing part of an "a/b/c" path under the parent and returns the last.
	static GameObject Make(string path, Transform parent, bool ui = false)
	{
		// Walks the path one name at a time, reusing a child that Find returns and creating it
		// otherwise. Example: on a fresh menu, "Main_Menu/ModeButton/Text" creates three objects;
		// a later call with "Main_Menu/ModeButton/OnIndicator" reuses the first two and adds one.
		foreach (string part in path.Split('/'))
		{
			// With no parent nothing is searched, so the first part is always created as a new
			// root object.
			Transform found = parent == null ? null : parent.Find(part);
			if (found == null)
			{
				// UI objects are created with a RectTransform; all others get a plain Transform.
				found = (ui ? new GameObject(part, typeof(RectTransform)) : new GameObject(part)).transform;
				found.SetParent(parent);
			}
			parent = found;
		}
		return parent.gameObject;
	}

	/// <summary>
	/// Makes the UI path, puts a Text on its last part and sets the text, which is blank unless one
	/// is given.
	/// </summary>
	static Text Label(string path, Transform parent, string text = "")
	{
		Text label = Make(path, parent, true).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static AudioClip Clip(string name)
	{
		// A clip carries only its name, which is what a played sound prints.
		return new AudioClip { name = name };
	}

	static GameObject Rooftop(string name, float width, bool wall)
	{
		// The size box is width wide and 60 high; offset -30 puts its top edge at the roof's
		// origin. Example: width 40 spans x -20 to 20 and y -60 to 0. Program.Roofs reports this
		// span.
		GameObject roof = Make(name, prefabs);
		BoxCollider2D size = Make("size", roof.transform).AddComponent<BoxCollider2D>();
		size.size = new Vector2(width, 60);
		size.offset = new Vector2(0, -30);
		if (wall)
		{
			BoxCollider2D side = Make("Wall", roof.transform).AddComponent<BoxCollider2D>();
			side.isTrigger = true;
			side.size = new Vector2(1, 40);
			// The wall is a 1 by 40 trigger on the left edge (-width/2). Its centre at -21 makes
			// it run from 1 to 41 below the top.
			side.offset = new Vector2(-width / 2, -21);
			wsWallJumpTrigger trigger = side.gameObject.AddComponent<wsWallJumpTrigger>();
			// leftFacingWall is a non-public instance field, so it is set by reflection. If no
			// such field exists, GetField returns null and SetValue throws.
			typeof(wsWallJumpTrigger).GetField("leftFacingWall", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(trigger, true);
		}
		return roof;
	}

	static GameObject Hero(string name, int doubleJumps, float jumpForce, int gemCost)
	{
		GameObject hero = Make(name, prefabs);
		hero.tag = "Player";
		Rigidbody2D body = hero.AddComponent<Rigidbody2D>();
		body.mass = 3;
		body.gravityScale = 4;
		// The 2D and 3D boxes have the same size and both run from the feet at the origin up 2
		// units.
		BoxCollider2D box = hero.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1, 2);
		box.offset = new Vector2(0, 1);
		BoxCollider box3D = hero.AddComponent<BoxCollider>();
		box3D.size = new Vector3(1, 2, 1);
		box3D.center = new Vector3(0, 1, 0);
		hero.AddComponent<AudioSource>();
		wsPlatformCharacter character = hero.AddComponent<wsPlatformCharacter>();
		character.maxSpeed = 25;
		character.jumpForce = jumpForce;
		character.doubleJumps = doubleJumps;
		// move reads the Animator on modelTransform on every call, so Model must carry one.
		character.modelTransform = Make("Model", hero.transform).transform;
		character.modelTransform.gameObject.AddComponent<Animator>();
		character.fallingSound = Clip("falling");
		character.heroSound = Clip(name + " shout");
		wsPlatformer2DUserControl control = hero.AddComponent<wsPlatformer2DUserControl>();
		control.CharacterName = name;
		control.GemCost = gemCost;
		// CameraPos sits 8 ahead of the hero and 3 above.
		Make("CameraPos", hero.transform).transform.localPosition = new Vector3(8, 3, 0);
		return hero;
	}

	static GameObject Line(string name, string sound)
	{
		GameObject line = Make(name, prefabs);
		BoxCollider trigger = line.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		// Only 0.5 thick in x but 400 by 400 in y and z, so the trigger acts as a vertical line
		// crossed by anything passing its x.
		trigger.size = new Vector3(0.5f, 400, 400);
		line.AddComponent<HighScoreLine>().crossingSound = Clip(sound);
		return line;
	}

	/// <summary>
	/// Adds the mode button's label and indicator under the menu's Main_Menu and returns the menu
	/// itself, so the call can wrap Make.
	/// </summary>
	static GameObject ModeButton(GameObject menu)
	{
		Label("Main_Menu/ModeButton/Text", menu.transform);
		Make("Main_Menu/ModeButton/OnIndicator", menu.transform, true).AddComponent<Image>();
		return menu;
	}

	// Builds the scene and returns the game's object, which holds the game's scripts.
	public static GameObject Build()
	{
		// Clear must come first. It drops the previous scene's objects, routines, physics and
		// input and resets timeScale, so a second Build starts empty.
		Engine.Clear();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, -40);
		camera.AddComponent<Camera>().backgroundColor = new Color(204f / 255f, 231f / 255f, 1, 1);
		camera.AddComponent<wsCameraFollow>();
		camera.AddComponent<CameraShake>();
		ParallaxLayers parallax = camera.AddComponent<ParallaxLayers>();
		parallax.layers = new Transform[3];
		// The layers lie at z 100, 70 and 40. The farthest follows 90% of the camera's movement
		// and the nearest 30%.
		parallax.speeds = new[] { 0.9f, 0.6f, 0.3f };
		for (int i = 0; i < 3; i++)
		{
			parallax.layers[i] = new GameObject("Background " + (i + 1)).transform;
			parallax.layers[i].position = new Vector3(0, 10, 100 - 30 * i);
		}
		new GameObject("Directional Light").AddComponent<Light>();

		// prefabs is created and switched off before any template is made under it.
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject game = new GameObject("Game");
		// All the game scripts share this one object, and Program finds them on it with
		// GetComponent.
		GameController gc = game.AddComponent<GameController>();
		MenuController mc = game.AddComponent<MenuController>();
		LevelController lc = game.AddComponent<LevelController>();
		game.AddComponent<AdsControl>().interstitialAdUnitId = "interstitial";
		gc.googleAnalytics = game.AddComponent<GoogleAnalyticsV3>();
		for (int i = 1; i <= 3; i++)
			Make("Music " + i, game.transform).AddComponent<AudioSource>();

		// Index 0 (width 40) is the start rooftop. By "i % 3 == 0 && i > 0", indices 3, 6 and 9
		// (widths 20, 14 and 26) get a wall.
		float[] widths = { 40, 12, 16, 20, 24, 28, 14, 18, 22, 26, 30 };
		gc.platforms = new GameObject[widths.Length];
		for (int i = 0; i < widths.Length; i++)
			gc.platforms[i] = Rooftop(i == 0 ? "Start Rooftop" : "Rooftop " + i, widths[i], i % 3 == 0 && i > 0);
		gc.specialPlatforms = new[] { Rooftop("Water Tower Rooftop", 32, false), Rooftop("Crane Rooftop", 36, true) };
		// The arguments are doubleJumps, jumpForce and gemCost. The three regular heroes cost 0;
		// Ninja costs 50 and Robot 100.
		gc.characters = new[] { Hero("Sprinter", 1, 3000, 0), Hero("Hopper", 2, 3000, 0), Hero("Climber", 1, 3300, 0) };
		gc.specialCharacters = new[] { Hero("Ninja", 2, 3400, 50), Hero("Robot", 3, 3600, 100) };
		GameObject flash = Make("Lightning", prefabs);
		flash.AddComponent<LightFlash>();
		gc.randomEvents = new[] { flash };
		gc.highscoreLinePrefab = Line("HighScoreLine", "high score crossed");
		gc.lastRunLinePrefab = Line("LastRunLine", "last run crossed");
		gc.nightSound = Clip("night");
		gc.daySound = Clip("day");
		gc.levelCompleteSound = Clip("level complete");
		gc.pickupSound = Clip("pickup");

		// Program.ShowTexts prints a text-less leaf by its path only when that path is under
		// "Canvas/".
		Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
		gc.gamePlayMenu = Make("GamePlayMenu", canvas, true);
		Label("Instructions", gc.gamePlayMenu.transform, "Tap to jump!");
		// This Text starts disabled, so Program.ShowTexts prints nothing for it until it is
		// enabled.
		Label("ReviveCountDown", gc.gamePlayMenu.transform).enabled = false;
		gc.distanceUI = Label("Distance", gc.gamePlayMenu.transform);
		gc.modeUI = Label("Mode", gc.gamePlayMenu.transform, "Easy Mode");

		mc.mainMenu = ModeButton(Make("MainMenu", canvas, true));
		Label("Main_Menu/Play Levels/Level Label", mc.mainMenu.transform);
		mc.gameOverMenu = ModeButton(Make("GameOverMenu", canvas, true));
		Label("Main_Menu/BestScore/NextUnlock", mc.gameOverMenu.transform);
		Make("Main_Menu/HeroSelect", mc.gameOverMenu.transform, true).AddComponent<Animator>();
		mc.endMenuBestText = Label("Main_Menu/BestScore/Best", mc.gameOverMenu.transform);
		mc.endMenuScoreText = Label("Main_Menu/BestScore/Score", mc.gameOverMenu.transform);
		mc.characterSelectMenu = Make("CharacterSelectMenu", canvas, true);
		Label("CharacterName", mc.characterSelectMenu.transform);
		Make("Select", mc.characterSelectMenu.transform, true);
		Label("Buy/Text", mc.characterSelectMenu.transform);
		mc.gemMenu = Make("GemMenu", canvas, true);
		Label("BonusGemButton/TimeRemainingText", mc.gemMenu.transform);
		Make("BuyGemsButton", mc.gemMenu.transform, true).AddComponent<Animator>();
		Make("MusicToggle/On", mc.gemMenu.transform, true);
		// Off starts inactive, so only On shows at first.
		Make("MusicToggle/Off", mc.gemMenu.transform, true).SetActive(false);
		mc.gemCount = Label("GemCount", mc.gemMenu.transform);
		mc.reviveMenu = Make("ReviveMenu", canvas, true);
		Label("CountDown", mc.reviveMenu.transform);
		mc.endLevelMenu = Make("EndLevelMenu", canvas, true);
		foreach (string path in new[] { "Level Name", "BestScore/Best", "BestScore/Value", "BestScore/NextUnlock" })
			Label(path, mc.endLevelMenu.transform);
		Make("Next", mc.endLevelMenu.transform, true);
		mc.levelSelectMenu = Make("LevelSelectMenu", canvas, true);
		Transform slide = Make("Scrollbar/Sliding Area", mc.levelSelectMenu.transform, true).transform;
		// Builds 32 level buttons, each with the same children; every Cost label starts at "10".
		for (int i = 1; i <= 32; i++)
		{
			GameObject button = Make("Level " + i, slide, true);
			button.AddComponent<Image>();
			Label("Label", button.transform);
			Make("Buy", button.transform, true);
			Label("Cost", button.transform, "10");
			Make("Lock", button.transform, true);
			Make("Pointer", button.transform, true);
		}
		mc.IAPMenu = Make("IAPMenu", canvas, true);
		for (int i = 1; i <= 3; i++)
			Label("Cost" + i, mc.IAPMenu.transform);
		mc.clickSound = Clip("click");
		mc.unlockSound = Clip("unlock");
		mc.errorSound = Clip("error");

		new GameObject("HeroSelectPanel");
		lc.preGOs = new GameObject("PreloadGameObjs");
		// Every platform, regular and special, is copied once under PreloadGameObjs.
		foreach (GameObject platform in gc.platforms)
			Preload(platform, lc.preGOs);
		foreach (GameObject platform in gc.specialPlatforms)
			Preload(platform, lc.preGOs);

		// The store's console: the three gem packs.
		IAP.catalogue.Clear();
		// The keys are MenuController's product id fields, so the store answers exactly those
		// three ids.
		IAP.catalogue[mc.productIdGems200] = "$1.99";
		IAP.catalogue[mc.productIdGems600] = "$4.99";
		IAP.catalogue[mc.productIdGems1000] = "$7.99";
		return game;
	}

	static void Preload(GameObject platform, GameObject holder)
	{
		// The copy's "(Clone)" suffix is dropped so it keeps its template's name. Once parented
		// under the holder, it is no longer a root object, so Program.Roofs leaves it out.
		GameObject copy = UnityEngine.Object.Instantiate<GameObject>(platform);
		copy.name = platform.name;
		copy.transform.SetParent(holder.transform);
	}
}
