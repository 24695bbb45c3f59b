/*
 * Runs a side-scrolling rooftop runner in either endless or level mode. A rolling window of five
 * platforms is kept ahead of the player, each placed a random or level-defined gap and height
 * after the one before it. Update drives a string state machine ("Play", "Ending", "Continue",
 * "Reviving", "GameOver") and a day/night lighting cycle that runs in every state. StartGame must
 * run before any "Play" frame, because it creates the player and platforms. EndGame moves Play to
 * Ending, Ending leads to GameOver or the revival menu, and RevivePlayer returns to Play after a
 * countdown. PlayerPrefs hold counters and scores, and the menu and level components on this
 * object supply character choice, menus and level data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour 
{
   
    /// <summary>
    /// Gap range in world units between the facing collider edges of neighbouring platforms, drawn
    /// once per platform outside level mode.
    /// </summary>
    public float minPlatformSpace = 15.0f;
    public float maxPlatformSpace = 20.0f;
    /// <summary>
    /// Random vertical offset added to each new platform; if the result is more than
    /// maxPlatformHeightDiff from the previous platform's y, the new platform is put at y 0
    /// instead.
    /// </summary>
    public float minPlatformHeight = -5.0f;
    public float maxPlatformHeight = 5.0f;
    public float maxPlatformHeightDiff = 12.0f;

    public GoogleAnalyticsV3 googleAnalytics;

    /// <summary>
    /// Index 0 is used only for the very first platform, and endless mode draws from index 1
    /// upward. Level mode may use any index the LevelController returns.
    /// </summary>
    public GameObject[] platforms;
    /// <summary>
    /// Level mode encodes these as negative types, so type -n selects entry n-1; for example, -1
    /// picks index 0.
    /// </summary>
    public GameObject[] specialPlatforms;

    /// <summary>
    /// Window ordered by x: platform1 is the oldest, at or behind the player, and platform5 is the
    /// farthest ahead.
    /// </summary>
    private GameObject platform1;
    private GameObject platform2;
    private GameObject platform3;
    private GameObject platform4;
    private GameObject platform5;
    private GameObject player;

    /// <summary>
    /// Player x times distanceMultiplier, recomputed every Play frame; level-mode GameOver divides
    /// it back to raw x.
    /// </summary>
    public float distance;
    public float distanceMultiplier = 1.0f;

    public string GameState;

    public Text distanceUI;
    public Text modeUI;

    public GameObject gamePlayMenu;

    private float timeToRandomEvent;
    public GameObject[] randomEvents;

    //Lighting
    private float endGameDelay;
    /// <summary>
    /// Seconds between the start of one lighting transition and the next, counted down by
    /// nightDayCycleShiftLength.
    /// </summary>
    public float nightDayCycleLength = 20f;
    /// <summary>
    /// Length of a transition. nightDayCycleTime runs between 0 (full night) and this value (full
    /// day) and drives every lighting lerp.
    /// </summary>
    public float nightDayCycleDuration = 3.0f;
    private float nightDayCycleTime;
    private float nightDayCycleShiftLength;
    /// <summary>
    /// Direction of the next transition; it flips when a transition finishes.
    /// </summary>
    public bool dayToNight = true;
    private bool dayToNightShifting;
    private Light dirLight;
    public AudioClip nightSound;
    public AudioClip daySound;

    //Level Complete
    public AudioClip levelCompleteSound;

    public GameObject[] characters;
    public GameObject[] specialCharacters;

    public GameObject highscoreLinePrefab;
    private GameObject highscoreLine;
    public GameObject lastRunLinePrefab;
    private GameObject lastRunLine;
    /// <summary>
    /// Makes sure the falling sound plays at most once per fall, across the Play and Ending states.
    /// </summary>
    private bool fallen;

    public float instructionsFadeTime = 3.0f;
    /// <summary>
    /// A value of -2 marks the instructions as already hidden, which stops the countdown.
    /// </summary>
    private float instructionsFadeTimer;

    public float pauseDelay = 0.2f;
    private float pauseTimer;

    private float reviveTimer;
    /// <summary>
    /// Set by a revival so that only one revival is offered per run.
    /// </summary>
    private bool continued;
	
	/// <summary>
	/// True until the first GameOver, so the slow-motion opening happens only on the first run
	/// after Start.
	/// </summary>
	private bool firstPlay;

	//Counting
    private int specialPlatformCountdown;
    public int specialPlatformInitialCount = 5;
    public int specialPlatformInterval = 10;
    private int rooftopScore;
    /// <summary>
    /// Makes sure crossing platform2 for the first time scores only once per run.
    /// </summary>
    private bool passed2 = false;
	
	private MenuController mc;

    public AudioClip pickupSound;

	public bool gameMusic = true;

    //Levelmode
    private int platformCount = 0;
    public bool levelMode = false;
    public int level = 0;

    private LevelController lc;

    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        // Defaults are written only when a key is missing or holds its sentinel value: 0 for
        // GamesToNextAd and -1 for metersToNextUnlock.
        if (!PlayerPrefs.HasKey("gems"))
        {
            PlayerPrefs.SetInt("gems", 10);
        }

        if (PlayerPrefs.GetInt("GamesToNextAd", 0) == 0)
        {
            PlayerPrefs.SetInt("GamesToNextAd", 6);
        }

        if (PlayerPrefs.GetInt("metersToNextUnlock", -1) == -1)
        {
            PlayerPrefs.SetInt("metersToNextUnlock", 1500);
        }
		mc = GetComponent<MenuController>();
        lc = GetComponent<LevelController>();
		
        // Needs a scene object named "Directional Light". The cycle starts at full day, with
        // nightDayCycleTime at the full duration.
        dirLight = GameObject.Find("Directional Light").GetComponent<Light>();
        dirLight.intensity = 1f;
        nightDayCycleTime = nightDayCycleDuration;
        nightDayCycleShiftLength = nightDayCycleLength;
        AudioSource.PlayClipAtPoint(daySound, Vector3.zero);

		firstPlay = true;


        // The sign-in result is ignored by the empty callback.
        Social.localUser.Authenticate((bool success) =>
            {
            });
    }

    // Update is called once per frame
    void Update()
    {
        nightDayCycleShiftLength -= Time.deltaTime;
        if (nightDayCycleShiftLength < 0f)
        {
            nightDayCycleShiftLength = nightDayCycleLength;
            dayToNightShifting = true;

            // A false dayToNight means it is currently night: the fade goes up from 0, and the
            // text turns black to stand out against the brightening sky.
            if (!dayToNight)
            {
                AudioSource.PlayClipAtPoint(daySound, Vector3.zero);
                nightDayCycleTime = 0;
                distanceUI.color = Color.black;
                modeUI.color = Color.black;
            }
            else
            {
                nightDayCycleTime = nightDayCycleDuration;
                AudioSource.PlayClipAtPoint(nightSound, Vector3.zero);
                distanceUI.color = Color.white;
                modeUI.color = Color.white;
            }
        }

        if (dayToNightShifting)
        {

            if (dayToNight)
                nightDayCycleTime -= Time.deltaTime;
            else
                nightDayCycleTime += Time.deltaTime;

            // The transition ends on the first frame that passes either bound. Color.Lerp clamps
            // its factor, so the colours stop exactly at the end colour.
            if (nightDayCycleTime < 0f || nightDayCycleTime > nightDayCycleDuration)
            {
                dayToNight = !dayToNight;
                dayToNightShifting = false;
            }



            // Factor 0 gives the dark night tint and 1 the pale day sky; for example, 1.5 s into a
            // 3 s transition gives 0.5, halfway between them.
            Camera.main.backgroundColor = Color.Lerp(new Vector4(65f / 255f, 75f / 255f, 100f / 255f, 1), new Vector4(204f / 255f, 231f / 255f, 1, 1), nightDayCycleTime / nightDayCycleDuration);
            dirLight.color = Color.Lerp(new Vector4(1f, 148f / 255f, 135f / 255f, 1f), new Vector4(1, 244f / 255f, 214f / 255f, 1f), nightDayCycleTime / nightDayCycleDuration);
            dirLight.intensity = nightDayCycleTime / nightDayCycleDuration;
        }

        if (GameState == "Play")
        {
            checkToDestroyPlatform1();
            distance = player.transform.position.x * distanceMultiplier;
            // Shown as "rooftops - meters", for example "12 - 340m".
            distanceUI.text = rooftopScore + " - " + Mathf.RoundToInt(distance) + "m";

            // Falling below y -35 ends the run. Setting fallen keeps Ending from playing the sound
            // again.
            if (player.transform.position.y < -35)
            {
                AudioSource.PlayClipAtPoint(player.GetComponent<wsPlatformCharacter>().fallingSound, Vector3.zero);
                fallen = true;
                EndGame();
            }


            timeToRandomEvent -= Time.deltaTime;

            // The first event comes 15–25 s after StartGame, then every 8–16 s after that.
            if (timeToRandomEvent < 0)
            {
                timeToRandomEvent = Random.Range(8f, 16f);
                DoRandomEvent();
            }

            // The instructions are hidden once, after instructionsFadeTime seconds of play.
            if (instructionsFadeTimer != -2)
            {
                instructionsFadeTimer -= Time.deltaTime;
            }

            if (instructionsFadeTimer <= 0 && instructionsFadeTimer != -2)
            {
                gamePlayMenu.transform.FindChild("Instructions").gameObject.SetActive(false);
                instructionsFadeTimer = -2f;
            }


            //Start the game slow
            if (firstPlay)
            {
                // The same -2 sentinel is used here. After pauseDelay seconds, time slows to 0.05
                // and stays there until the player moves vertically.
                if (pauseTimer != -2)
                {
                    pauseTimer -= Time.deltaTime;
                }

                if (pauseTimer <= 0 && pauseTimer != -2)
                {
                    Time.timeScale = 0.05f;
                    pauseTimer = -2f;
                }

                player.GetComponent<AudioSource>().pitch = Time.timeScale;


                // Any vertical motion during the first run restores normal speed, even before the
                // slowdown has triggered.
                if (player.GetComponent<Rigidbody2D>().velocity.y != 0)
                    Time.timeScale = 1f;
            }
        }

        if (GameState == "Ending")
        {
            // While Ending, a player who was stopped mid-air can still drop below -35, so the
            // falling sound is checked here too.
            if (player.transform.position.y < -35 && !fallen)
            {
                AudioSource.PlayClipAtPoint(player.GetComponent<wsPlatformCharacter>().fallingSound, Vector3.zero);
                fallen = true;
            }

            endGameDelay -= Time.deltaTime;

            // After endGameDelay (1 s from StartGame or RevivePlayer), the player is hidden and
            // the run either offers a revival or ends.
            if (endGameDelay < 0)
            {
                player.SetActive(false);

                // Revival is offered only outside level mode, with more than 8 rooftops, with a
                // GameCount above 4, and once per run. Update does nothing in "Continue" until
                // RevivePlayer or GameOver changes the state.
                if (!levelMode && rooftopScore > 8 && PlayerPrefs.GetInt("GameCount") > 4 && !continued) //first revival
                {
                    GameState = "Continue";
                    mc.ShowRevivalMenu();
                }
                else
                {
                    GameOver();
                }
                
            }
        }

        if (GameState == "Reviving")
        {
            // Counts down from 3, and RoundToInt shows 2.6 s left as "3". Play resumes and music
            // restarts when it reaches 0.
            gamePlayMenu.transform.FindChild("ReviveCountDown").GetComponent<Text>().enabled = true;

            reviveTimer -= Time.deltaTime;

            if (reviveTimer <= 0)
            {
                gamePlayMenu.transform.FindChild("ReviveCountDown").GetComponent<Text>().enabled = false;
                GameState = "Play";
                StartMusic();
            }

            gamePlayMenu.transform.FindChild("ReviveCountDown").GetComponent<Text>().text = Mathf.RoundToInt(reviveTimer).ToString();
        }
    }

	void StartMusic()
	{
	    if (!gameMusic)
	        return;
	
        // Random.Range with ints excludes the upper bound, so any child index from 0 to
        // childCount-1 can be picked. Each child is expected to carry an AudioSource.
        Transform child = transform.GetChild(Random.Range(0, transform.childCount));
	
        child.GetComponent<AudioSource>().Play();
	}
	
	void StopMusic()
	{
	   // Stops whichever child tracks are playing, so the next StartMusic starts from silence.
	   foreach (Transform child in transform)
	   {
	       if (child.GetComponent<AudioSource>().isPlaying)
	       {
                child.GetComponent<AudioSource>().Stop();
	       }
	   }
	}

    public void GameOver()
    {
        // Clearing firstPlay means later runs skip the slow-motion opening.
        GameState = "GameOver";
		firstPlay = false;

        if (levelMode)
        {
            // Level mode reports raw x, because distance was scaled by distanceMultiplier.
            mc.showEndLevel(distance / distanceMultiplier, level);
        }
        else
        {
            mc.showGameOver(distance, rooftopScore);
        }
    }

    public void RevivePlayer()
    {
        player.SetActive(true);

        // Each test compares one platform only with its neighbour ahead, not with the current
        // pick, so the last test that passes decides. For example, a player nearer platform2 than
        // platform3 gets platform2 unless also nearer platform1 than platform2.
        GameObject platform = platform5;

        if (Vector3.Distance(player.transform.position, platform4.transform.position) < Vector3.Distance(player.transform.position, platform5.transform.position))
            platform = platform4;

        if (Vector3.Distance(player.transform.position, platform3.transform.position) < Vector3.Distance(player.transform.position, platform4.transform.position))
            platform = platform3;

        if (Vector3.Distance(player.transform.position, platform2.transform.position) < Vector3.Distance(player.transform.position, platform3.transform.position))
            platform = platform2;

        if (Vector3.Distance(player.transform.position, platform1.transform.position) < Vector3.Distance(player.transform.position, platform2.transform.position))
            platform = platform1;

        continued = true;

        // The player goes 0.5 above the platform's origin, at its x minus the collider half-width
        // plus 0.5.
        player.transform.position = platform.transform.position + Vector3.up * 0.5f + 
            Vector3.left * platform.GetComponentInChildren<BoxCollider2D>().bounds.extents.x + Vector3.right * 0.5f;

        // Starts a 3 s countdown; endGameDelay is reset so that a later EndGame waits 1 s again.
        reviveTimer = 3.0f;
        endGameDelay = 1.0f;
        fallen = false;
        GameState = "Reviving";
    }

    public void EndGame()
    {
        // Only a Play run can end, so a second trigger in the same frame or later is ignored.
        if (GameState != "Play")
            return;

        GameState = "Ending";
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.GetComponent<wsPlatformCharacter>().move(Vector2.zero, ButtonFlags.StopJump);
        player.GetComponent<AudioSource>().Stop();

		StopMusic();
    }

    public void StartGame()
    {

        // GameCount counts every started run and feeds the revival condition in Update.
        PlayerPrefs.SetInt("GameCount", PlayerPrefs.GetInt("GameCount") + 1);
        continued = false;

        if (player)
            Destroy(player);

        GameObject character;
       
        // selectedCharacter indexes both lists end to end; with 4 regular characters, index 5
        // picks specialCharacters[1].
        if (mc.selectedCharacter < characters.Length)
            character = characters[mc.selectedCharacter];
        else
            character = specialCharacters[mc.selectedCharacter - characters.Length];

        player = Instantiate(character, Vector3.zero, Quaternion.identity) as GameObject;
        Camera.main.GetComponent<wsCameraFollow>().enabled = true;
        Camera.main.GetComponent<wsCameraFollow>().target = player.transform.Find("CameraPos").transform;

        timeToRandomEvent = Random.Range(15f, 25f);
        GameState = "Play";
        endGameDelay = 1.0f;
        fallen = false;

        instructionsFadeTimer = instructionsFadeTime;
        pauseTimer = pauseDelay;

        specialPlatformCountdown = specialPlatformInitialCount;

        rooftopScore = 0;
        passed2 = false;

        //Level Mode
        platformCount = 0;

        gamePlayMenu.transform.FindChild("Instructions").gameObject.SetActive(true);

        // When GameMode is 1, the run uses maxSpeed 35, shows the mode label and reads the
        // highScoreEasy key.
        if (PlayerPrefs.GetInt("GameMode", 0) == 1)
        {
            player.GetComponent<wsPlatformCharacter>().maxSpeed = 35;
            modeUI.gameObject.SetActive(true);
        }
        else
        {
            modeUI.gameObject.SetActive(false);
        }

        // Platforms from the previous run are removed before a new window is built.
        if (platform1)
            Destroy(platform1);
        if (platform2)
            Destroy(platform2);
        if (platform3)
            Destroy(platform3);
        if (platform4)
            Destroy(platform4);
        if (platform5)
            Destroy(platform5);

        SpawnFirstPlatforms();
		StartMusic();
        Camera.main.GetComponent<ParallaxLayers>().Reset();

        int lastScore = PlayerPrefs.GetInt("highScore", 0);

        if (PlayerPrefs.GetInt("GameMode", 0) == 1)
            lastScore = PlayerPrefs.GetInt("highScoreEasy", 0);

        // Scores are stored in meters, so dividing by distanceMultiplier gives world x; a score of
        // 300 with multiplier 1.0 puts the line at x 300. Each line is created once and moved on
        // later runs.
        if (lastScore > 0)
        {
            if (!highscoreLine)
            {
                highscoreLine = Instantiate(highscoreLinePrefab, new Vector3(lastScore / distanceMultiplier, 0, 0), Quaternion.identity) as GameObject;
            }
            else
            {
                highscoreLine.transform.position = new Vector3(lastScore / distanceMultiplier, 0, 0);
            }
        }

        if (PlayerPrefs.GetInt("lastScore", 0) > 0)
        {
            if (!lastRunLine)
            {
                lastRunLine = Instantiate(lastRunLinePrefab, new Vector3(PlayerPrefs.GetInt("lastScore", 0) / distanceMultiplier, 0, 0), Quaternion.identity) as GameObject;
            }
            else
            {
                lastRunLine.transform.position = new Vector3(PlayerPrefs.GetInt("lastScore", 0) / distanceMultiplier, 0, 0);
            }
        }

        //Level Mode
        if (levelMode)
        {
            // Level mode has no marker lines, so both are removed.
            if (lastRunLine != null)
                Destroy(lastRunLine);
            if (highscoreLine != null)
                Destroy(highscoreLine);
        }

        Camera.main.GetComponent<CameraShake>().Shake();
        // WaitForSeconds counts scaled time, so the first-run slowdown can delay the hero sound.
        StartCoroutine("PlayHeroSound");
    }

    void SpawnFirstPlatforms()
    {
        // platform1 stays at the prefab's own position and does not add to platformCount. Each
        // later platform is built before it is positioned, because level mode reads platformCount
        // - 1 when positioning.
        platform1 = Instantiate<GameObject>(platforms[0]);


        platform2 = BuildNextPlatform();
        PositionPlatformAhead(platform1, platform2);
        
        platform3 = BuildNextPlatform();
        PositionPlatformAhead(platform2, platform3);

        platform4 = BuildNextPlatform();
        PositionPlatformAhead(platform3, platform4);

        platform5 = BuildNextPlatform();
        PositionPlatformAhead(platform4, platform5);
    }

    /// <summary>
    /// spawnX = A.x + A half-width + gap + B half-width; for example, A at 0 with half-width 5, gap
    /// 16 and B half-width 4 gives 25. spawnX and height are added to B's prefab position, but the
    /// height reset sets x to exactly spawnX.
    /// </summary>
    void PositionPlatformAhead(GameObject platformA, GameObject platformB)
    {
         float gapSpace = Random.Range(minPlatformSpace, maxPlatformSpace);
         float height = Random.Range(minPlatformHeight, maxPlatformHeight);

        //Level Mode
         if (levelMode)
         {
             // The index is that of the platform just built by BuildNextPlatform.
             gapSpace = lc.GetPlatformSpacing(level, platformCount - 1);
             height = lc.GetPlatformHeight(level, platformCount - 1);
         }

        float spawnX = platformA.transform.position.x + platformA.GetComponentInChildren<BoxCollider2D>().bounds.extents.x + gapSpace + platformB.GetComponentInChildren<BoxCollider2D>().bounds.extents.x;

        platformB.transform.position += new Vector3(spawnX, height, 0);

        if (Mathf.Abs(platformB.transform.position.y - platformA.transform.position.y) > maxPlatformHeightDiff)
        {
            platformB.transform.position = new Vector3(spawnX, 0, 0);
        }
    }

    /// <summary>
    /// platformCount is incremented first, so platform2 reads level index 0, platform3 reads index
    /// 1, and so on. Endless mode picks a random regular platform from index 1 upward.
    /// </summary>
    GameObject BuildNextPlatform()
    {
        platformCount++;

        //Level Mode
        if (levelMode)
        {
            int type = lc.GetPlatformType(level, platformCount - 1);
            
            if (type < 0)
            {
                return Instantiate<GameObject>(specialPlatforms[-type - 1]);
            }
            else
            {
                return Instantiate<GameObject>(platforms[type]);
            }
        }

        
		//regular platform 
        return Instantiate<GameObject>(platforms[Random.Range(1, platforms.Length)]);
    }

    /// <summary>
    /// Scores and recycles platforms. Outside level mode, first crossing platform2's x scores one
    /// point. Each crossing of platform3's x scores again, shifts the window by one and builds a
    /// new platform5, so the old platform4 becomes the next target.
    /// </summary>
    void checkToDestroyPlatform1()
    {
        if (!levelMode && !passed2)
        {
            if (player.transform.position.x > platform2.transform.position.x)
            {
                rooftopScore++;
                passed2 = true;
                AudioSource.PlayClipAtPoint(pickupSound, Vector3.zero, 0.1f);
            }
        }
        // Level mode stops recycling once platformCount reaches the level's platform count,
        // leaving the final platform5 as the finish.
        if (!levelMode || (levelMode && (lc.GetLevelPlatformCount(level) > platformCount)))
        {
            if (player.transform.position.x > platform3.transform.position.x)
            {
                if (!levelMode)
                {
                    rooftopScore++;
                    AudioSource.PlayClipAtPoint(pickupSound, Vector3.zero, 0.1f);
                }
               

                // Also decremented in level mode, where it is never tested.
                specialPlatformCountdown--;

                Destroy(platform1);
            

                platform1 = platform2;
                platform2 = platform3;
                platform3 = platform4;
                platform4 = platform5;

                // With an initial count of 5, the fifth recycle spawns a special platform, then
                // every specialPlatformInterval recycles after that. platformCount is raised by
                // hand because BuildNextPlatform is skipped here.
                if (!levelMode && specialPlatformCountdown == 0)
                {
                    specialPlatformCountdown = specialPlatformInterval;
                    platform5 = Instantiate<GameObject>(specialPlatforms[Random.Range(0, specialPlatforms.Length)]);
                
                    platformCount++;
                }
                else
                {
                    platform5 = BuildNextPlatform();
                }

                PositionPlatformAhead(platform4, platform5);
            }
        }

        if (levelMode)
        {
            // Passing the last platform completes the level. IdleExtra is set to 1 or 2, because
            // the int upper bound is excluded.
            if (player.transform.position.x > platform5.transform.position.x)
            {
                player.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetInteger("IdleExtra", Random.Range(1, 3));
                AudioSource.PlayClipAtPoint(levelCompleteSound, Vector3.zero);
                EndGame();
            }
        }
    }

    void DoRandomEvent()
    {
        // The chosen prefab appears at its own stored position and rotation.
        Instantiate<GameObject>(randomEvents[Random.Range(0, randomEvents.Length)]);
    }

    IEnumerator PlayHeroSound()
    {
        yield return new WaitForSeconds(1.0f);

        if (player.GetComponent<wsPlatformCharacter>().heroSound != null)
        {
            AudioSource.PlayClipAtPoint(player.GetComponent<wsPlatformCharacter>().heroSound, Vector3.zero);
        }
    }
}
