/*
 * Runs the game's menus and meta-progression around play sessions that a GameController and a
 * LevelController on the same object carry out. Each show method turns on one set of menu panels,
 * turns off the rest, and usually sets gc.GameState. Update reads that state every frame to tick
 * the bonus-gem timer, turn and animate the previewed hero, track swipes in hero select and run
 * the revive countdown. Gems, unlocks, best scores, level progress and ad pacing are all kept in
 * PlayerPrefs under string keys. Store access is asynchronous: billing setup raises an event, the
 * event triggers a product request, and only a non-empty product list sets storeReady, which
 * decides whether the purchase menu opens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Start takes gc and lc from this same GameObject, so a GameController and a LevelController must
/// sit beside this component.
/// </summary>
public class MenuController : MonoBehaviour
{

    public Text endMenuBestText;
    public Text endMenuScoreText;

	public GameObject mainMenu;
	public GameObject gameOverMenu;
	public GameObject characterSelectMenu;
    public GameObject gemMenu;
    public GameObject reviveMenu;
    public GameObject endLevelMenu;
    public GameObject levelSelectMenu;
    public GameObject IAPMenu;
	public AudioClip clickSound;
    public AudioClip unlockSound;
    public AudioClip errorSound;
	/// <summary>
	/// Hero instance currently previewed. In hero select it points at a child of heroSelectPanel;
	/// elsewhere it is a standalone instance made by MakeChar. The play-start methods destroy it
	/// before the run begins.
	/// </summary>
	public GameObject selectedCharacterObj;
	/// <summary>
	/// Parent of every hero instance during hero select. Children are spaced 5 units apart in x, so
	/// a child's index equals selectedCharacter.
	/// </summary>
	private GameObject heroSelectPanel;
	/// <summary>
	/// Vector2.zero means no swipe is in progress; the first frame of a touch stores the finger
	/// position here.
	/// </summary>
	private Vector2 heroSelectFingerPos;
	/// <summary>
	/// Panel x at the moment the current swipe began; drag offsets are applied to this value.
	/// </summary>
	private float heroSelectPanelOrigPos;
    public Text gemCount;
    /// <summary>
    /// Seconds left before the next random idle animation; Update restarts it at 5.
    /// </summary>
    private float timeToRandomAnimation;

	GameController gc;
    LevelController lc;
	/// <summary>
	/// One index across characters followed by specialCharacters. Values below characters.Length
	/// pick a regular hero; higher values map to specialCharacters[index - characters.Length].
	/// </summary>
	public int selectedCharacter = 0;
    public string GoogleBillingKey;

    /// <summary>
    /// Seconds left on the revive screen. ShowRevivalMenu sets it to 6. Opening the store or
    /// finishing a purchase raises it to 30.
    /// </summary>
    private float reviveCountDown = 0.0F;
    /// <summary>
    /// Set only by billingSupportedEvent. ConnectToStore uses it to choose between running init and
    /// requesting products.
    /// </summary>
    bool googleINITReady = false;
    /// <summary>
    /// Becomes true only after a non-empty product list arrives. PresentIAPMenu opens the store
    /// panel only while this is set.
    /// </summary>
    bool storeReady = false;
    List<IAPProduct> IAPProductList;

    //Gets reported by GoogleBilling plugin "googleINITReady" onEnabled
    void OnEnable()
    {
        // Subscribes to the static billing event while enabled. The matching removal in OnDisable
        // stops a disabled controller from still receiving it.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
    }
     
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        //It ready and allows us to connect to Store
        googleINITReady = true;
        // Products are fetched as soon as billing is usable, so storeReady can become true before
        // the player opens the store.
        RequestIAPs();
    }

    // Use this for initialization
    void Start()
    {
        //Get previous stats
        selectedCharacter = PlayerPrefs.GetInt("selectedCharacter", 0);

		// Looked up by exact object name, and GameObject.Find returns only active objects. Every
		// hero-select method dereferences this field.
		heroSelectPanel=GameObject.Find("HeroSelectPanel");

		gc = GetComponent<GameController>();
        lc = GetComponent<LevelController>();

        // Starts the store connection at launch; the result arrives later through the event and
        // the request callback.
        ConnectToStore();
		// All panels are hidden first, so none are visible during the short delay before the main
		// menu appears.
		mainMenu.SetActive(false);
		gc.gamePlayMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		characterSelectMenu.SetActive(false);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        IAPMenu.SetActive(false);

		// The coroutine is started by a name string, so renaming StartMainMenuDelay without
		// changing this string would stop the main menu from ever appearing.
		StartCoroutine ("StartMainMenuDelay");
    }
	 
	IEnumerator StartMainMenuDelay()
	{
		// showMainMenu runs a tenth of a second after Start instead of inside it.
		yield return new WaitForSeconds(0.1F);
		showMainMenu();
	}
	

    /// <summary>
    /// The first call runs init with the key, and the product request waits for
    /// billingSupportedEvent. Once billing is ready, calls go straight to RequestIAPs;
    /// PresentIAPMenu relies on this path to retry a failed load.
    /// </summary>
    void ConnectToStore()
    {
        Debug.Log("connecting to store");

        if (!googleINITReady)
        {
            GoogleIAB.init(GoogleBillingKey);
        }
        else
        {
            RequestIAPs();
        }

    }

    void RequestIAPs()
    {
        // Both arrays hold the same three ids taken from the public fields below. An id changed in
        // the inspector therefore changes the product request, the purchases and the price lookup
        // together.
        string[] skus = new string[] { productIdGems200, productIdGems600, productIdGems1000};

        string[] androidSkus = new string[] { productIdGems200, productIdGems600, productIdGems1000};

        // The callback runs later. storeReady and IAPProductList change only inside it.
        IAP.requestProductData( androidSkus, skus, productList =>
        {
            // An empty list counts as the store being unavailable, so the purchase menu stays
            // closed.
            if (productList.Count > 0)
            {
                storeReady = true;
                IAPProductList = productList;
                Debug.Log("Product list received");
                gc.googleAnalytics.LogEvent("Store", "Product List Received", "IAP Available", 1L);
            }
            else
            {
                storeReady = false;
                Debug.Log("Product list empty");
                gc.googleAnalytics.LogEvent("Store", "Product List Received", "Products Not Available", 1L);
            }
        });
    }

    //IAP Product Identifiers
    public string productIdGems200 = "com.weldalin.gempack200";
    public string productIdGems600 = "com.weldalin.gempack600";
    public string productIdGems1000 = "com.weldalin.gempack1000";

    /// <summary>
    /// Reads the balance, adds the amount, writes it back and saves at once. Negative amounts
    /// subtract, as ContinueGame does with -6. Callers check the balance beforehand.
    /// </summary>
    void AddGems(int noOfGems)
    {
        PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + noOfGems);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Formats seconds as [hh:]mm:ss and drops the hours part when it is zero. Fractions are
	/// floored. For example, 3725 gives 1 h, 2 min, 5 s, shown as "01:02:05"; 125 gives "02:05".
	/// </summary>
	string secondsConverter(float sec)
    {
        float hours = Mathf.Floor(sec / 3600);
        float minutes = Mathf.Floor(((sec % 3600)) / 60);
        float seconds = Mathf.Floor((sec % 3600) % 60);
 
        return (hours==0 ? string.Empty : hours < 10 ? "0" + hours.ToString() + ":" : hours.ToString() + ":") +
               (minutes < 10 ? "0" + minutes.ToString() : minutes.ToString()) + ":" +
               (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString());
    }

    // Update is called once per frame
    void Update()
    {
        // The gem count and the bonus timer refresh in every state except Play and Ending. The
        // timer label is looked up by path each frame.
        if ((gc.GameState != "Play")&&(gc.GameState != "Ending")) {
            gemCount.text=PlayerPrefs.GetInt("gems", 0).ToString();
			// With no stored claim time, the gem has never been claimed, so it shows as available.
			if (!PlayerPrefs.HasKey ("lastBonusGemTime")) {
				gemMenu.transform.FindChild("BonusGemButton/TimeRemainingText").GetComponent<Text>().text="FREE NOW!";
			} else {
			    //Convert the old time from binary to a DateTime variable
			    DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastBonusGemTime")));
			    //Use the Subtract method and store the result as a timespan variable
			    TimeSpan difference = DateTime.Now.Subtract(oldDate);

			    // 14400 seconds is the four-hour window that collectBonusGem also checks. For
			    // example, a claim made 3 hours ago leaves 3600 s, shown as "01:00:00".
			    if (difference.TotalSeconds>14400){
					gemMenu.transform.FindChild("BonusGemButton/TimeRemainingText").GetComponent<Text>().text="FREE NOW!";
				} else {
					string remainingTime = secondsConverter(14400F-(float)difference.TotalSeconds);
					gemMenu.transform.FindChild("BonusGemButton/TimeRemainingText").GetComponent<Text>().text=remainingTime;
				}

			}
		}

		// The preview only animates in the menu states where a hero is on screen.
		if ((gc.GameState == "Hero Select")||(gc.GameState == "Main Menu")||(gc.GameState == "Level Select")) {
			if (selectedCharacterObj!=null) {
				// Turns the preview 30 degrees per second about the y axis.
				selectedCharacterObj.transform.Rotate(0F,30F*Time.deltaTime,0F);
		
				timeToRandomAnimation=timeToRandomAnimation-Time.deltaTime;
				// This window is reached about 0.3 to 0.7 seconds after a random idle was set. It
				// puts IdleExtra back to 0 before the next pick.
				if ((timeToRandomAnimation>4.3F)&&(timeToRandomAnimation<4.7F)) {
					selectedCharacterObj.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetInteger("IdleExtra",0);
				}
		
				// Every 5 seconds IdleExtra is set to 1 or 2, because the int overload of
				// Random.Range excludes its upper bound.
				if (timeToRandomAnimation<=0F) {
					timeToRandomAnimation=5F;
					selectedCharacterObj.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetInteger("IdleExtra",UnityEngine.Random.Range(1,3));
				}			
			}		
		}

		// On Android the back button arrives as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			//Back press detected - minimize game
			if (gc.GameState=="Main Menu"){
				// Calls moveTaskToBack on the current Android activity through JNI, which sends
				// the app to the background instead of quitting it.
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
				AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
				currentActivity.Call<bool>("moveTaskToBack", true);
			}
			// Back on the game-over screen returns to the main menu; other states ignore the key.
			if (gc.GameState=="GameOver"){
				showMainMenu();
			}	
		}

		if (gc.GameState=="Hero Select") {
			if (Input.touchCount>=1) {
		   		// Screen y is measured from the bottom, so only touches in the upper 70% of the
		   		// screen drag the panel.
		   		if (Input.GetTouch(0).position.y>Screen.height*0.3F) {
					// The first frame of a drag records the finger and panel positions; later
					// frames move the panel relative to them.
					if (heroSelectFingerPos==Vector2.zero) {
						heroSelectFingerPos=Input.GetTouch(0).position;
						heroSelectPanelOrigPos=heroSelectPanel.transform.position.x;
					} 
					// A full screen width of drag equals 20 units, which is four hero slots. For
					// example, dragging left by half of a 1080-pixel screen gives (540/1080)*20 =
					// 10, so the panel moves 10 units left, two heroes over.
					float screenprct=((heroSelectFingerPos.x-Input.GetTouch(0).position.x)/Screen.width)*20.0F;
					heroSelectPanel.transform.position = new Vector3(heroSelectPanelOrigPos-screenprct, heroSelectPanel.transform.position.y, heroSelectPanel.transform.position.z);
	
					// Hides the name and the buttons while the panel sits between slots;
					// HighLightChar brings them back on release.
					SwipingCharacters();
				}
		    }
			// With no finger down, the swipe ends and the panel snaps to the nearest slot. For
			// example, a panel at x -12 gives 12/5 = 2.4, which rounds to hero 2. The result is
			// clamped to the valid index range.
			if (Input.touchCount==0) {
				heroSelectFingerPos=Vector2.zero;
				selectedCharacter=Mathf.RoundToInt(-heroSelectPanel.transform.position.x/5.0F);
				if (selectedCharacter<0) {
					selectedCharacter=0;
				} else if (selectedCharacter>gc.characters.Length+gc.specialCharacters.Length-1) {
					selectedCharacter=gc.characters.Length+gc.specialCharacters.Length-1;
				}
				// This runs on every frame without a touch, so the panel stays locked to the
				// selected slot.
				HighLightChar();									
			}				    
		}


        if (gc.GameState == "Continue")
        {
            // Counts down by frame time. The display rounds, so 5.6 seconds shows "6".
            reviveCountDown -= Time.deltaTime;
            reviveMenu.transform.FindChild("CountDown").GetComponent<Text>().text = Mathf.RoundToInt(reviveCountDown).ToString();
            if (reviveCountDown <= 0.0F)
            {
                // When the countdown reaches zero, the run ends. PresentIAPMenu and the purchase
                // callbacks push this back by raising the countdown to 30.
                gc.GameOver();
            }
        }
    }

	/// <summary>
	/// Builds the hero carousel. It destroys the single preview, creates every regular hero and
	/// then every special hero as children of the panel at x = 5*index, and highlights
	/// selectedCharacter.
	/// </summary>
	public void ShowCharacterSelect() {
		AudioSource.PlayClipAtPoint(clickSound,Vector3.zero);
		mainMenu.SetActive(false);
		gc.gamePlayMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		characterSelectMenu.SetActive(true);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        // Turning the gem menu off and then on fires OnDisable and OnEnable on it and its
        // children. The other show methods do the same.
        gemMenu.SetActive(true);
        IAPMenu.SetActive(false);

        // The state is set before the carousel is built. SetHeroSelectMenuButtons only fills the
        // panel in this state, and Update only handles swipes in it.
        gc.GameState = "Hero Select";

		// Camera following is turned off and the camera is placed at z -40, 7 units in front of
		// the hero row at z -33.
		Camera.main.GetComponent<wsCameraFollow>().enabled=false;
		Camera.main.transform.position = new Vector3(0.0F, 2.0F, -40.0F);

		if (selectedCharacterObj) {
			Destroy(selectedCharacterObj);
		}
		// The panel is reset to x 0 before the instances are made. Their world x of 5*index then
		// matches the -5*index offset HighLightChar applies.
		heroSelectPanel.transform.position=new Vector3(0F,1.0F,-33F);
		int thisCharCount=0;
		foreach (GameObject character in gc.characters) {
			// Character control is disabled and Grounded is set so the hero stands still, turned
			// 45 degrees.
			selectedCharacterObj = Instantiate(character, (new Vector3(thisCharCount*5,1,-33)), Quaternion.identity) as GameObject;
			selectedCharacterObj.GetComponent<wsPlatformCharacter>().enabled=false;
			selectedCharacterObj.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetBool("Grounded",true);
			selectedCharacterObj.transform.Rotate(0,45,0);
			selectedCharacterObj.transform.SetParent(heroSelectPanel.transform);
			thisCharCount++;
		}

		int thisSpecialCharCount=0;
		foreach (GameObject specialCharacter in gc.specialCharacters) {
			// Special heroes continue after the regular ones at x = 5*(characters.Length + j),
			// matching the selectedCharacter index scheme.
			selectedCharacterObj = Instantiate(specialCharacter, (new Vector3(thisCharCount*5+thisSpecialCharCount*5,1,-33)), Quaternion.identity) as GameObject;
			selectedCharacterObj.GetComponent<wsPlatformCharacter>().enabled=false;
			selectedCharacterObj.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetBool("Grounded",true);
			selectedCharacterObj.transform.Rotate(0,45,0);
			selectedCharacterObj.transform.SetParent(heroSelectPanel.transform);
			thisSpecialCharCount++;
		}

		HighLightChar ();

		gc.googleAnalytics.LogScreen("Hero Select");
	}

	/// <summary>
	/// Makes a standalone preview of selectedCharacter at (0, 1, -33), replacing the previous one.
	/// The main menu and level select use it.
	/// </summary>
	void MakeChar() {
		if (selectedCharacterObj) {
			Destroy(selectedCharacterObj);
		}

		GameObject GOtoMake;
		if (selectedCharacter<gc.characters.Length) {
			GOtoMake = gc.characters[selectedCharacter];
		} else {
			GOtoMake = gc.specialCharacters[selectedCharacter-gc.characters.Length];
		}
		selectedCharacterObj = Instantiate (GOtoMake, new Vector3 (0, 1, -33), Quaternion.identity) as GameObject;
		selectedCharacterObj.GetComponent<wsPlatformCharacter>().enabled = false;
		selectedCharacterObj.GetComponent<wsPlatformCharacter>().modelTransform.GetComponent<Animator>().SetBool("Grounded",true);
		selectedCharacterObj.transform.Rotate(0,45,0);
	}

	/// <summary>
	/// Depends on the panel's child order matching the index order from ShowCharacterSelect.
	/// Unselected heroes go to local z 2 and the chosen one to z 0. The panel then shifts so the
	/// chosen hero sits at world x 0; for example, index 3 puts the panel at x -15. Finally,
	/// selectedCharacterObj is pointed at that child.
	/// </summary>
	void HighLightChar() {
		foreach (Transform hero in heroSelectPanel.transform) {
			hero.localPosition = new Vector3(hero.localPosition.x,hero.localPosition.y,2F);
		}
		heroSelectPanel.transform.GetChild(selectedCharacter).localPosition=new Vector3(heroSelectPanel.transform.GetChild(selectedCharacter).localPosition.x,heroSelectPanel.transform.GetChild(selectedCharacter).localPosition.y,0F);
		heroSelectPanel.transform.position=new Vector3(-5.0F*selectedCharacter,heroSelectPanel.transform.position.y,heroSelectPanel.transform.position.z);
		selectedCharacterObj=heroSelectPanel.transform.GetChild(selectedCharacter).gameObject;

		SetHeroSelectMenuButtons ();
	}

	void SwipingCharacters() {
		characterSelectMenu.transform.FindChild("CharacterName").GetComponent<Text>().text = "";
		characterSelectMenu.transform.FindChild("Select").gameObject.SetActive(false);
		characterSelectMenu.transform.FindChild("Buy").gameObject.SetActive(false);
	}

	/// <summary>
	/// Does nothing outside the Hero Select state.
	/// </summary>
	void SetHeroSelectMenuButtons() {
		if (gc.GameState=="Hero Select") {
	        // Jumps are shown as doubleJumps + 1, so doubleJumps 1 reads "Jumps: 2". Special
	        // heroes also show Power, which is jumpForce minus 2500, rounded.
	        if (selectedCharacter >= gc.characters.Length)
	        {
				characterSelectMenu.transform.FindChild("CharacterName").GetComponent<Text>().text = heroSelectPanel.transform.GetChild(selectedCharacter).GetComponent<wsPlatformer2DUserControl>().CharacterName+" - Jumps: "+(heroSelectPanel.transform.GetChild(selectedCharacter).GetComponent<wsPlatformCharacter>().doubleJumps+1)+" - Power: "+Mathf.RoundToInt(heroSelectPanel.transform.GetChild(selectedCharacter).GetComponent<wsPlatformCharacter>().jumpForce-2500);
	        }
	        else
	        {
				characterSelectMenu.transform.FindChild("CharacterName").GetComponent<Text>().text = heroSelectPanel.transform.GetChild(selectedCharacter).GetComponent<wsPlatformer2DUserControl>().CharacterName+" - Jumps: "+(heroSelectPanel.transform.GetChild(selectedCharacter).GetComponent<wsPlatformCharacter>().doubleJumps+1);
			}
			// The text is black when gc.dayToNight is set and white otherwise.
			if (gc.dayToNight)
			  {
			    characterSelectMenu.transform.FindChild("CharacterName").GetComponent<Text>().color = Color.black;
			  }
			  else
			  {
			    characterSelectMenu.transform.FindChild("CharacterName").GetComponent<Text>().color = Color.white;
			  }
			// Select is shown for a bought special hero, or for any index not above charUnlock.
			// showGameOver raises charUnlock only while charUnlock + 1 < characters.Length, so
			// charUnlock stays below that length. Locked special heroes therefore fall through to
			// a hidden Select.
			if ((selectedCharacter>=gc.characters.Length)&&(PlayerPrefs.GetInt("premiumHeroUnlock"+(selectedCharacter-gc.characters.Length))==1)) 
			{
				characterSelectMenu.transform.FindChild("Select").gameObject.SetActive(true);
			} else {
				if (PlayerPrefs.GetInt("charUnlock")>=selectedCharacter) 
				{
					characterSelectMenu.transform.FindChild("Select").gameObject.SetActive(true);
				}
				else 
				{
					characterSelectMenu.transform.FindChild("Select").gameObject.SetActive(false);
				}
			}
			// Buy appears only for special heroes not yet bought, and its label shows the prefab's
			// GemCost.
			if (selectedCharacter>=gc.characters.Length) {
				if (PlayerPrefs.GetInt("premiumHeroUnlock"+(selectedCharacter-gc.characters.Length))==1) {
					characterSelectMenu.transform.FindChild("Buy").gameObject.SetActive(false);
				} else {
					characterSelectMenu.transform.FindChild("Buy").gameObject.SetActive(true);
					int cost=gc.specialCharacters[selectedCharacter-gc.characters.Length].GetComponent<wsPlatformer2DUserControl>().GemCost;
					characterSelectMenu.transform.FindChild("Buy/Text").GetComponent<Text>().text=cost.ToString();				
				}
			} else {
				characterSelectMenu.transform.FindChild("Buy").gameObject.SetActive(false);				
			}
		}
	}

	/// <summary>
	/// Wraps from the first hero to the last; ShiftCharacterRight wraps the other way. Both snap
	/// the panel again through HighLightChar.
	/// </summary>
	public void ShiftCharacterLeft() {
		AudioSource.PlayClipAtPoint(clickSound,Vector3.zero);
		if (selectedCharacter==0) {
			selectedCharacter=gc.characters.Length+gc.specialCharacters.Length-1;
		} else {
			selectedCharacter--;
		}		
		HighLightChar();
	}

	public void ShiftCharacterRight() {
		if (selectedCharacter+1==gc.characters.Length+gc.specialCharacters.Length) {
			selectedCharacter=0;
		} else {
			selectedCharacter++;
		}
		HighLightChar();
		AudioSource.PlayClipAtPoint(clickSound,Vector3.zero);
	}

	/// <summary>
	/// Removes the carousel children and the preview and saves the choice. It then goes to level
	/// select when levelMode is set, or to the main menu otherwise; both rebuild a preview through
	/// MakeChar.
	/// </summary>
	public void SelectCharacter() {
		foreach (Transform hero in heroSelectPanel.transform) {
			Destroy(hero.gameObject);
		}
		if (selectedCharacterObj) {
			Destroy(selectedCharacterObj);
		}
		PlayerPrefs.SetInt("selectedCharacter",selectedCharacter);
		AudioSource.PlayClipAtPoint(clickSound,Vector3.zero);
		if (gc.levelMode) {
			showLevelSelect();
		} else{
			showMainMenu();
		}
		gc.googleAnalytics.LogEvent("Select Hero", "Select Character", selectedCharacterObj.GetComponent<wsPlatformer2DUserControl>().CharacterName , 1L);
	}

    /// <summary>
    /// Shared entry point after the start delay, from hero select and from the game-over back
    /// press. It resets the camera, clears levelMode, fills in the level label, redraws the mode
    /// button and rebuilds the preview.
    /// </summary>
    public void showMainMenu()
    {
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);

        Camera.main.GetComponent<wsCameraFollow>().enabled = false;
        Camera.main.transform.position = new Vector3(0.0F, 2.0F, -40.0F);


        mainMenu.SetActive(true);
        gc.gamePlayMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(true);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        IAPMenu.SetActive(false);

        // Set before DrawModeButton runs, so the button drawn is the one on the main menu rather
        // than on the game-over panel.
        gc.GameState = "Main Menu";
        
        gc.levelMode = false;

        // Shows levelUnlocked over the level count; for example, levelUnlocked 3 with 10 levels
        // reads "Levels 3/10".
        mainMenu.transform.FindChild("Main_Menu/Play Levels/Level Label").GetComponent<Text>().text = "Levels " + PlayerPrefs.GetInt("levelUnlocked") + "/" + lc.GetLevelCount().ToString();

        DrawModeButton();
        MakeChar();

        gc.googleAnalytics.LogScreen("Main Menu");
    }

	/// <summary>
	/// Offers a revive and starts a 6-second countdown, which Update runs down while the game state
	/// is "Continue".
	/// </summary>
	public void ShowRevivalMenu() {
		mainMenu.SetActive(false);
		gc.gamePlayMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		characterSelectMenu.SetActive(false);
		gemMenu.SetActive(false);
		gemMenu.SetActive (true);
		reviveMenu.SetActive (true);
		endLevelMenu.SetActive (false);
		levelSelectMenu.SetActive (false);
        IAPMenu.SetActive(false);
		reviveCountDown = 6.0F;
		gc.googleAnalytics.LogEvent ("Game Play", "Continue", "Screen Reached", 1L);
	}
	
	/// <summary>
	/// A revive costs 6 gems. With fewer, the store opens, which raises the countdown to 30
	/// seconds. With enough, the gems are taken, only the gameplay HUD is shown, and
	/// gc.RevivePlayer continues the run.
	/// </summary>
	public void ContinueGame() {
		if ((PlayerPrefs.GetInt("gems")<6)) {
			//Not Enough Gems
			AudioSource.PlayClipAtPoint(clickSound,Vector3.zero);
			PresentIAPMenu();
			gc.googleAnalytics.LogEvent ("Game Play", "Continue", "Not enough gems", 1L);
		} else {
			AddGems(-6);
			mainMenu.SetActive(false);
			gc.gamePlayMenu.SetActive(true);
			gameOverMenu.SetActive(false);
			characterSelectMenu.SetActive(false);
			gemMenu.SetActive(false);
			reviveMenu.SetActive(false);
			endLevelMenu.SetActive(false);
			levelSelectMenu.SetActive(false);
            IAPMenu.SetActive(false);
            gc.RevivePlayer();
			AudioSource.PlayClipAtPoint(unlockSound,Vector3.zero);
			gc.googleAnalytics.LogEvent ("Game Play", "Continue", "Gems Spent", 1L);
		}
	}

    /// <summary>
    /// Ends an endless run. It updates the best score for the current mode, the last score,
    /// hero-unlock progress, gem rewards, leaderboards, achievements and ad pacing, then saves once
    /// at the end.
    /// </summary>
    public void showGameOver(float distance, int rooftopScore)
    {
        mainMenu.SetActive(false);
        gc.gamePlayMenu.SetActive(false);
        gameOverMenu.SetActive(true);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(true);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        IAPMenu.SetActive(false);

        //Set High Score
        if (PlayerPrefs.GetInt("GameMode") == 1)
        {
            // Easy mode (GameMode 1) keeps its own best keys. A new best is judged on rounded
            // distance only; the rooftop best is stored alongside it without being compared.
            if (PlayerPrefs.GetInt("highScoreEasy") < Mathf.RoundToInt(distance))
            {
                PlayerPrefs.SetInt("highScoreEasy", Mathf.RoundToInt(distance));
                PlayerPrefs.SetInt("bestRooftopScoreEasy", rooftopScore);
                endMenuBestText.text = "New High Score!";
                AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
                gc.googleAnalytics.LogEvent ("End Game", "Easy Mode", "New High Score", 1L);
            } else
            {
                // lastRooftopScore is read before this run overwrites it below, so "Last" shows
                // the previous run's rooftops.
                endMenuBestText.text = "Last: " + PlayerPrefs.GetInt("lastRooftopScore") + " Best: " + PlayerPrefs.GetInt("bestRooftopScoreEasy") + " Easy Mode";
            }
            endMenuScoreText.text = rooftopScore + " - " + Mathf.RoundToInt(distance) + "m";
        } else
        {
            if (PlayerPrefs.GetInt("highScore") < Mathf.RoundToInt(distance))
            {
                PlayerPrefs.SetInt("highScore", Mathf.RoundToInt(distance));
                PlayerPrefs.SetInt("bestRooftopScore", rooftopScore);
                endMenuBestText.text = "New High Score!";
                AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
                gc.googleAnalytics.LogEvent ("End Game", "Normal Mode", "New High Score", 1L);
            } else
            {
                endMenuBestText.text = "Last: " + PlayerPrefs.GetInt("lastRooftopScore") + " Best: " + PlayerPrefs.GetInt("bestRooftopScore");
            }
            endMenuScoreText.text = rooftopScore + " - " + Mathf.RoundToInt(distance) + "m";
        }

        //Record last score and rooftop for popping off
        PlayerPrefs.SetInt("lastScore", Mathf.RoundToInt(distance));
        PlayerPrefs.SetInt("lastRooftopScore", rooftopScore);


        // metersToNextUnlock counts down across runs. For example, with 3000 stored and a 1200 m
        // run, 1800 remains. A missing key reads 0, so the first run always takes the unlock
        // branch. Reaching zero resets the counter to 3000, and any meters beyond zero are not
        // carried over.
        if (PlayerPrefs.GetInt("metersToNextUnlock") - Mathf.RoundToInt(distance) <= 0)
        {
            PlayerPrefs.SetInt("metersToNextUnlock", 3000);
            // Unlocks only while another regular hero remains.
            if (PlayerPrefs.GetInt("charUnlock", 0) + 1 < gc.characters.Length)
            {
                gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text = "New hero unlocked!";
                AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
                PlayerPrefs.SetInt("charUnlock", PlayerPrefs.GetInt("charUnlock", 0) + 1);
                // The newly unlocked hero becomes selected in memory only; "selectedCharacter" in
                // PlayerPrefs changes in SelectCharacter.
                selectedCharacter = PlayerPrefs.GetInt("charUnlock");
                gameOverMenu.transform.FindChild("Main_Menu/HeroSelect").GetComponent<Animator>().SetTrigger("Wiggle");
				gc.googleAnalytics.LogEvent ("End Game", "Player Died", "Character Unlocked"+selectedCharacter, 1L);
            } else
            {
                gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text = "Try more premium heroes!";
				gc.googleAnalytics.LogEvent ("End Game", "Player Died", "Finished Character List", 1L);
            }
        } else
        {
            PlayerPrefs.SetInt("metersToNextUnlock", PlayerPrefs.GetInt("metersToNextUnlock") - Mathf.RoundToInt(distance));
            gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text = PlayerPrefs.GetInt("metersToNextUnlock") + "m to next hero!";
        }

        // Rooftop bonus: 25 or more earns 3 gems, 15 to 24 earns 1. The bonus is appended to the
        // unlock message.
        if (rooftopScore >= 25)
        {
            AddGems(3);
            gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text = gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text + " +3 gems!";
        }
        else if (rooftopScore >= 15)
        {
            AddGems(1);
            gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text = gameOverMenu.transform.FindChild("Main_Menu/BestScore/NextUnlock").GetComponent<Text>().text + " +1 gem!";
        }

        // Draws on the game-over panel only if gc.GameState is already "GameOver".
        DrawModeButton();


        if (PlayerPrefs.GetInt("GameMode") == 1)
        {
			gc.googleAnalytics.LogEvent ("End Game", "Easy Mode", "Distance", Mathf.RoundToInt(distance));
            // The result callbacks are empty, so a failed score report goes unnoticed here.
            Social.ReportScore(Mathf.RoundToInt(distance), "LEADERBOARD_EASY_DISTANCE_ID", (success) => { });
            Social.ReportScore(rooftopScore, "LEADERBOARD_EASY_ROOFTOPS_ID", (success) => { });
        } else
        {
            Social.ReportScore(Mathf.RoundToInt(distance), "LEADERBOARD_NORMAL_DISTANCE_ID", (success) => { });
            Social.ReportScore(rooftopScore, "LEADERBOARD_NORMAL_ROOFTOPS_ID", (success) => { });
			gc.googleAnalytics.LogEvent ("End Game", "Normal Mode", "Distance", Mathf.RoundToInt(distance));
        }

        // Only the highest threshold passed is reported for each run; for example, 2500 m reports
        // only the 2000 m achievement.
        if (distance > 3000)
            Social.ReportProgress("ACHIEVEMENT_3000M_ID", 100.0f, (success) => { });
        else if (distance > 2000)
            Social.ReportProgress("ACHIEVEMENT_2000M_ID", 100.0f, (success) => { });
        else if (distance > 1000)
            Social.ReportProgress("ACHIEVEMENT_1000M_ID", 100.0f, (success) => { });
        else if (distance > 600)
            Social.ReportProgress("ACHIEVEMENT_600M_ID", 100.0f, (success) => { });
        else if (distance > 200)
            Social.ReportProgress("ACHIEVEMENT_200M_ID", 100.0f, (success) => { });

		gc.googleAnalytics.LogScreen("End Game");

		// A missing counter reads 0, so the first game over shows an ad. After that the counter is
		// set to 6 and drops by one per run (5, 4, 3, 2, 1, 0). The run that finds 0 shows the
		// next ad, so ads appear every seventh game over. The gem button wiggles when the counter
		// drops below 4. showEndLevel uses the same key.
		if (PlayerPrefs.GetInt ("GamesToNextAd",0)==0) { 
			PlayerPrefs.SetInt("GamesToNextAd",6);
			AdsControl.Instance.showAds();
		} else {
			PlayerPrefs.SetInt("GamesToNextAd",PlayerPrefs.GetInt ("GamesToNextAd",0)-1);
			if (PlayerPrefs.GetInt ("GamesToNextAd",0)<4) {
				gemMenu.transform.FindChild("BuyGemsButton").GetComponent<Animator>().SetTrigger("Wiggle");
				Debug.Log ("Wiggling GemsButton");
			}
		}

		PlayerPrefs.Save();
    }

	/// <summary>
	/// Expects selectedCharacter to be a special-hero index; the Buy button is only shown for
	/// those. On success it takes GemCost, sets premiumHeroUnlock{n} and refreshes the buttons, so
	/// Select appears and Buy hides.
	/// </summary>
	public void BuyPremiumHero() {
		int cost=gc.specialCharacters[selectedCharacter-gc.characters.Length].GetComponent<wsPlatformer2DUserControl>().GemCost;
		if (PlayerPrefs.GetInt("gems")>=cost) {
			PlayerPrefs.SetInt("gems",PlayerPrefs.GetInt("gems")-cost);
			PlayerPrefs.SetInt("premiumHeroUnlock"+(selectedCharacter-gc.characters.Length),1);
			PlayerPrefs.Save();
			AudioSource.PlayClipAtPoint(unlockSound,Vector3.zero);
			SetHeroSelectMenuButtons();
			gc.googleAnalytics.LogEvent ("Purchase Hero", "Paid Gems", selectedCharacterObj.GetComponent<wsPlatformer2DUserControl>().CharacterName , 1L);
		} else {
			Debug.Log ("Not enough Gems showing IAP menu");
            PresentIAPMenu();
			gc.googleAnalytics.LogEvent ("Purchase Hero", "Not Enough Gems", selectedCharacterObj.GetComponent<wsPlatformer2DUserControl>().CharacterName, 1L);
		}
	}

    /// <summary>
    /// Values of GameMode other than 0 and 1 leave the button unchanged.
    /// </summary>
    public void DrawModeButton()
    {
        GameObject MenuToUse = mainMenu;
        if (gc.GameState == "GameOver")
        {
            MenuToUse = gameOverMenu;
        }
        if (PlayerPrefs.GetInt("GameMode") == 0)
        {
            MenuToUse.transform.FindChild("Main_Menu/ModeButton/Text").GetComponent<Text>().text = "Normal\nMode";
            MenuToUse.transform.FindChild("Main_Menu/ModeButton/OnIndicator").GetComponent<UnityEngine.UI.Image>().enabled = false;
        } else if (PlayerPrefs.GetInt("GameMode") == 1)
        {
            MenuToUse.transform.FindChild("Main_Menu/ModeButton/Text").GetComponent<Text>().text = "Easy\nMode:\nOn";
            MenuToUse.transform.FindChild("Main_Menu/ModeButton/OnIndicator").GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
    }

    /// <summary>
    /// Starts an endless run. It clears levelMode, shows only the gameplay HUD and removes the
    /// preview hero before gc.StartGame.
    /// </summary>
    public void showGamePlay()
    {
        gc.levelMode = false;
        mainMenu.SetActive(false);
        gc.gamePlayMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(false);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        IAPMenu.SetActive(false);
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
		if (selectedCharacterObj) {
			Destroy(selectedCharacterObj);
		}
        gc.StartGame();
        gc.googleAnalytics.LogEvent ("Start Game", "Click", "Hero#"+selectedCharacter, 1L);
        gc.googleAnalytics.LogScreen("Game Play");
    }

    /// <summary>
    /// Same as showGamePlay, but sets levelMode and plays the gc.level chosen by the caller.
    /// </summary>
    public void showLevelGamePlay()
    {
        gc.levelMode = true;
        mainMenu.SetActive(false);
        gc.gamePlayMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(false);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        IAPMenu.SetActive(false);
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
		if (selectedCharacterObj) {
			Destroy(selectedCharacterObj);
		}
        gc.StartGame();
        gc.googleAnalytics.LogEvent ("Start Game", "Click", "Hero#"+selectedCharacter, 1L);
        gc.googleAnalytics.LogScreen("Game Play Level"+gc.level);
    }


    public void ModeToggle()
    {
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);

        // Flips between 0 and 1; any other stored value is left as it is.
        if (PlayerPrefs.GetInt("GameMode") == 0)
        {
            PlayerPrefs.SetInt("GameMode", 1);
        } else if (PlayerPrefs.GetInt("GameMode") == 1)
        {
            PlayerPrefs.SetInt("GameMode", 0);
        }
        DrawModeButton();
    }

    public void ShowLeaderboard()
    {
		gc.googleAnalytics.LogEvent ("Leaderboard", "Click", "Leaderboard Button", 1L);
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
        // When not signed in, the first press only starts authentication; the leaderboard opens on
        // a later press.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        } else
        {
            // authenticate user:
            Social.localUser.Authenticate((bool success) => { });
        }

    }

    public void ShowRating()
    {
		// Logs the press, then opens the game's store page.
		gc.googleAnalytics.LogEvent ("Rate Game", "Click", "Rating Button", 1L);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.weldalin.JumpyRooftop");
    }

    /// <summary>
    /// One free gem per four-hour window. The claim time is stored as a DateTime.ToBinary string in
    /// local time and read back with Convert.ToInt64.
    /// </summary>
    public void collectBonusGem()
    {
		if (!PlayerPrefs.HasKey ("lastBonusGemTime")) {
			AddGems (1);
			PlayerPrefs.SetString("lastBonusGemTime", DateTime.Now.ToBinary().ToString()); 
			AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
			gc.googleAnalytics.LogEvent ("Free Gem", "Button Hit", "Success", 1L);
		} else {
			//Convert the old time from binary to a DateTime variable
			DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastBonusGemTime")));
			//Use the Subtract method and store the result as a timespan variable
			TimeSpan difference = DateTime.Now.Subtract(oldDate);
			
			if (difference.TotalSeconds>14400){
				AddGems(1);
				PlayerPrefs.SetString("lastBonusGemTime", DateTime.Now.ToBinary().ToString()); 
				AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
				gc.googleAnalytics.LogEvent ("Free Gem", "Button Hit", "Success", 1L);
			} else {
				AudioSource.PlayClipAtPoint(errorSound, Vector3.zero);
				gc.googleAnalytics.LogEvent ("Free Gem", "Button Hit", "Failed", 1L);
			}			
		}
    }

    /// <summary>
    /// Ends a level run: it computes the completion percentage, keeps the best for each level,
    /// unlocks the next level when earned and updates ad pacing.
    /// </summary>
    public void showEndLevel(float distance, int level)
    {
        Debug.Log(distance);
        Debug.Log(lc.GetLevelDistance(level));

        mainMenu.SetActive(false);
        gc.gamePlayMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(true);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(true);
        levelSelectMenu.SetActive(false);
        IAPMenu.SetActive(false);

        // For example, 450 m on a 600 m level gives 75. Running past the level's length is capped
        // at 100.
        int completion = Mathf.RoundToInt(distance * 100 / lc.GetLevelDistance(level));
        if (completion > 100) completion = 100;

        // The stored best for each level only ever goes up.
        if (PlayerPrefs.GetInt("levelCompletion" + level) < completion) PlayerPrefs.SetInt("levelCompletion" + level, completion);

        endLevelMenu.transform.FindChild("Level Name").GetComponent<Text>().text = lc.GetLevelName(level);
        endLevelMenu.transform.FindChild("BestScore/Best").GetComponent<Text>().text = "Best: " + PlayerPrefs.GetInt("levelCompletion" + level) + "%";

        endLevelMenu.transform.FindChild("BestScore/Value").GetComponent<Text>().text = completion + "%";


        if (completion >= 100)
        {
            // Only finishing the furthest unlocked level unlocks anything. Replaying an earlier
            // level shows "completed again" and hides Next.
            if (level != PlayerPrefs.GetInt("levelUnlocked"))
            {
                //Already on latest level just record highscore
                endLevelMenu.transform.FindChild("BestScore/NextUnlock").GetComponent<Text>().text = "Level completed again!";
                endLevelMenu.transform.FindChild("Next").gameObject.SetActive(false);
            }
            else
            {
                //Moving to new level, unlock
                if (level + 1 != lc.GetLevelCount())
                {
                    //Unlock next level
                    endLevelMenu.transform.FindChild("BestScore/NextUnlock").GetComponent<Text>().text = "Next level unlocked!";
                    endLevelMenu.transform.FindChild("Next").gameObject.SetActive(true);
                    PlayerPrefs.SetInt("levelUnlocked", level + 1);
                } else
                {
                    endLevelMenu.transform.FindChild("BestScore/NextUnlock").GetComponent<Text>().text = "New levels soon!";
                    endLevelMenu.transform.FindChild("Next").gameObject.SetActive(false);
                }
            }

			gc.googleAnalytics.LogEvent ("End Level", "Completed", "Level"+gc.level, 1L);
            AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
        } else
        {
            endLevelMenu.transform.FindChild("BestScore/NextUnlock").GetComponent<Text>().text = "Just a little further!";
            endLevelMenu.transform.FindChild("Next").gameObject.SetActive(false);
			gc.googleAnalytics.LogEvent ("End Level", "Player Died", "Level"+gc.level, 1L);
        }

        gc.googleAnalytics.LogScreen("End Level");

		// Here the counter is decremented first. A missing key gives -1, so an ad shows at once.
		// After the reset to 4, the counter runs 3, 2, 1 with the button wiggling, and the run
		// that reaches 0 shows an ad, so ads appear every fourth level end.
		PlayerPrefs.SetInt("GamesToNextAd",PlayerPrefs.GetInt ("GamesToNextAd",0)-1);
		if (PlayerPrefs.GetInt ("GamesToNextAd",0)<=0) { 
			PlayerPrefs.SetInt("GamesToNextAd",4);
			AdsControl.Instance.showAds();
		} else if (PlayerPrefs.GetInt ("GamesToNextAd",0)<4) {
			gemMenu.transform.FindChild("BuyGemsButton").GetComponent<Animator>().SetTrigger("Wiggle");
			Debug.Log ("Wiggling GemsButton");
		}
		PlayerPrefs.Save();
    }

    /// <summary>
    /// Next is only shown after the following level was just unlocked.
    /// </summary>
    public void showNextLevel()
    {
        gc.level++;
        showLevelGamePlay();
    }

    /// <summary>
    /// Preselects the furthest unlocked level. The clamp keeps gc.level within 0 to count-1 when
    /// levelUnlocked equals the level count.
    /// </summary>
    public void showLevelSelect()
    {
        gc.GameState = "Level Select";

        gc.levelMode = true;

        mainMenu.SetActive(false);
        gc.gamePlayMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        characterSelectMenu.SetActive(false);
        gemMenu.SetActive(false);
        gemMenu.SetActive(true);
        reviveMenu.SetActive(false);
        endLevelMenu.SetActive(false);
        levelSelectMenu.SetActive(true);
        IAPMenu.SetActive(false);

        gc.level = PlayerPrefs.GetInt("levelUnlocked");

        if (gc.level == lc.GetLevelCount()) gc.level--; //Back to last level if you've completed

        MakeChar();

        drawSelectLevelButtons();
        gc.googleAnalytics.LogScreen("Level Select");
    }

    /// <summary>
    /// Lays out the existing buttons in a zigzag: x is 200*index and y alternates between 10 and
    /// -150. Each button's state comes from comparing its index with levelUnlocked. Lower indices
    /// are white, the equal index is green with the pointer, the next one is grey with Buy and
    /// Cost, and later ones are grey and locked. Layout stops after the level count; any extra
    /// buttons are left untouched.
    /// </summary>
    void drawSelectLevelButtons()
    {
        GameObject buttonSlide = levelSelectMenu.transform.FindChild("Scrollbar/Sliding Area").gameObject;

        int buttonCount = 0;
        bool up = true;
		foreach (Transform LevelButton in buttonSlide.transform) {

            if (up)
            {
				LevelButton.GetComponent<RectTransform>().localPosition = new Vector3(buttonCount * 200.0F, 10F, 0F);
            } else
            {
				LevelButton.GetComponent<RectTransform>().localPosition = new Vector3(buttonCount * 200.0F, -150F, 0F);
            }
		
            up = !up;

			LevelButton.GetChild(0).GetComponent<Text>().text = lc.GetLevelName(buttonCount)+"\n"+PlayerPrefs.GetInt("levelCompletion" + buttonCount) + "%";

			LevelButton.FindChild("Buy").gameObject.SetActive(PlayerPrefs.GetInt("levelUnlocked") + 1 == buttonCount);
			LevelButton.FindChild("Cost").gameObject.SetActive(PlayerPrefs.GetInt("levelUnlocked") + 1 == buttonCount);
            LevelButton.FindChild("Lock").gameObject.SetActive(PlayerPrefs.GetInt("levelUnlocked") + 1 < buttonCount);
            LevelButton.FindChild("Pointer").gameObject.SetActive(PlayerPrefs.GetInt("levelUnlocked") == buttonCount);

            if (PlayerPrefs.GetInt("levelUnlocked") > buttonCount)
            {
                LevelButton.GetComponent<Image>().color = Color.white;
            } else if (PlayerPrefs.GetInt("levelUnlocked") < buttonCount)
            {
                LevelButton.GetComponent<Image>().color = Color.grey;
            } else if (PlayerPrefs.GetInt("levelUnlocked") == buttonCount)
            {
                LevelButton.GetComponent<Image>().color = Color.green;
            }

            buttonCount++;
            if (buttonCount == lc.GetLevelCount()) break;
        }

		// Shifts the slide by -200 per level so the current level's button sits at the slide's
		// origin; for example, level 4 gives x -800.
		buttonSlide.GetComponent<RectTransform>().localPosition = new Vector3(gc.level * -200.0F, buttonSlide.GetComponent<RectTransform>().localPosition.y, buttonSlide.GetComponent<RectTransform>().localPosition.z);
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
    }

    /// <summary>
    /// The next locked level goes to purchase, levels further on play the error sound, and unlocked
    /// levels start playing.
    /// </summary>
    public void showSpecificLevel(int level)
    {
        if (PlayerPrefs.GetInt("levelUnlocked") + 1 == level)
        {
            BuyLevelUnlock(level);
        } else if (PlayerPrefs.GetInt("levelUnlocked") + 1 < level)
        {
            AudioSource.PlayClipAtPoint(errorSound, Vector3.zero);
        } else
        {
            AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
            gc.level = level;
            showLevelGamePlay();
        }
    }

    public void BuyLevelUnlock(int level)
    {
        // Costs 10 gems for each level of gap; from showSpecificLevel the gap is always 1, so the
        // price is 10. On success the buttons are redrawn, and playing the level takes another
        // press.
        int gemCost = 10 * (level - PlayerPrefs.GetInt("levelUnlocked"));
        if (PlayerPrefs.GetInt("gems") >= gemCost)
        {
            PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") - gemCost);
            PlayerPrefs.SetInt("levelUnlocked", level);
            PlayerPrefs.Save();
            AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
            drawSelectLevelButtons();
            gc.googleAnalytics.LogEvent ("Unlock Level", "Paid Gems", "Level"+level, 1L);
        } else
        {
            Debug.Log("Not enough Gems showing IAP menu");
            PresentIAPMenu();
            gc.googleAnalytics.LogEvent ("Unlock Level", "Not Enough Gems", "Level"+level, 1L);
        }
    }

    /// <summary>
    /// Searches the list in order and returns an empty string when there is no list or no match,
    /// which leaves the price label blank.
    /// </summary>
    private string getPriceForProduct(string productID)
    {
        if (IAPProductList == null) return string.Empty;

        foreach (IAPProduct product in IAPProductList)
        {
            if (product.productId == productID)
            {
                return product.price;
            }
        }
        return string.Empty;
    }

    public void PresentIAPMenu()
    {
        // Raised to 30 whether or not the store opens, giving the revive screen time while the
        // player buys.
        reviveCountDown = 30.0F;
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
        // When the store isn't ready, the connection is retried instead, and the store must be
        // opened again after the product list arrives.
        if (storeReady) {
            IAPMenu.SetActive(true);
            IAPMenu.transform.FindChild("Cost1").GetComponent<Text>().text = getPriceForProduct(productIdGems200); 
            IAPMenu.transform.FindChild("Cost2").GetComponent<Text>().text = getPriceForProduct(productIdGems600); 
            IAPMenu.transform.FindChild("Cost3").GetComponent<Text>().text = getPriceForProduct(productIdGems1000); 
            gc.googleAnalytics.LogEvent ("Store", "Showing IAP", "Open", 1L);
        } else {
            gc.googleAnalytics.LogEvent ("Store", "Not Connected", "Retrying Connection", 1L);
            ConnectToStore();
        } 
    }

    /// <summary>
    /// Packages 1, 2 and 3 map to 200, 600 and 1000 gems; any other number does nothing. Gems are
    /// credited only inside the callback when it reports success. The analytics transaction values
    /// are fixed numbers in the code, not prices taken from the product list.
    /// </summary>
    public void BuyCoins(int package)
    {
        if (package == 1)
        {

            IAP.purchaseConsumableProduct(productIdGems200 , (didSucceed, error) => 
                                          {
                Debug.Log("purchasing product " + productIdGems200 + " result: " + didSucceed);

                if (!didSucceed)
                {
                    Debug.Log("purchase error: " + error);
                    AudioSource.PlayClipAtPoint(errorSound, Vector3.zero);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Cancelled", "200 Gems", 1L);
                } else
                {
                    AddGems(200);
                    AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
					gc.googleAnalytics.LogItem("T1", "200 Gems", "GEM200_SKU", "Items", 1.99, 1L);
					gc.googleAnalytics.LogTransaction("T1", "In-Game Store", 1.99, 0.0, 0.0);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Paid", "200 Gems", 1L);
                }
                // Reset after the callback whether the purchase succeeded or not, so a revive
                // screen underneath still has 30 seconds.
                reviveCountDown = 30.0F;
            });

        } else if (package == 2)
        {

			IAP.purchaseConsumableProduct(productIdGems600 , (didSucceed, error) => 
              {
                Debug.Log("purchasing product " + productIdGems600 + " result: " + didSucceed);
                
                if (!didSucceed)
                {
                    Debug.Log("purchase error: " + error);
                    AudioSource.PlayClipAtPoint(errorSound, Vector3.zero);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Cancelled", "600 Gems", 1L);
                } else
                {
                    AddGems(600);
                    AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
                    gc.googleAnalytics.LogItem("T2", "600 Gems", "GEM600_SKU", "Items", 4.99, 1L);
                    gc.googleAnalytics.LogTransaction("T2", "In-Game Store", 4.99, 0.0, 0.0);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Paid", "600 Gems", 1L);
                }
                reviveCountDown = 30.0F;
            });

        } else if (package == 3)
        {
			IAP.purchaseConsumableProduct(productIdGems1000 , (didSucceed, error) => 
              {
                Debug.Log("purchasing product " + productIdGems1000 + " result: " + didSucceed);
                
                if (!didSucceed)
                {
                    Debug.Log("purchase error: " + error);
                    AudioSource.PlayClipAtPoint(errorSound, Vector3.zero);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Cancelled", "1000 Gems", 1L);
                } else
                {
                    AddGems(1000);
                    AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);
                    gc.googleAnalytics.LogItem("T3", "1000 Gems", "GEM1000_SKU", "Items", 7.99, 1L);
                    gc.googleAnalytics.LogTransaction("T3", "In-Game Store", 7.99, 0.0, 0.0);
                    gc.googleAnalytics.LogEvent ("Gem Purchase", "User Paid", "1000 Gems", 1L);
                }
                reviveCountDown = 30.0F;
            });
        }
    }

    public void CloseIAPMenu()
    {
        // Only the store panel is hidden; whatever panel was open beneath it stays open.
        IAPMenu.SetActive(false);
        AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
        gc.googleAnalytics.LogEvent ("Store", "Closing Menu", "Close", 1L);
    }

	public void ToggleMusic()
	{
		// Flips gc.gameMusic and the on and off icons together; the setting is not written to
		// PlayerPrefs here.
		gc.gameMusic = !gc.gameMusic;
		gemMenu.transform.FindChild("MusicToggle/On").gameObject.SetActive(gc.gameMusic);
		gemMenu.transform.FindChild("MusicToggle/Off").gameObject.SetActive(!gc.gameMusic);
	}

}
