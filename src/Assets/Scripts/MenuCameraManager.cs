/*
 * Drives the main menu camera through a state machine in m_state, moving it between views with
 * iTween. Each public GoTo method sets MOVING, may lower the menus, and starts a LookTo tween.
 * That tween's oncomplete starts a MoveTo along the view's path, and the MoveTo's oncomplete sets
 * the final view state. Start loads the encrypted preferences, lays out the GUI and fades in;
 * FadingOver then either starts idling or enters the main view. LateUpdate counts down inactivity
 * in the main view to resume idling, and leaves idling on touch or click. OnGUI draws the back,
 * options and loading controls for the current state.
 */
using UnityEngine;

public class MenuCameraManager : MonoBehaviour 
{	
	public RaiseSurviveModes m_surviveModes;
	public MenuAccess m_menuAccess;
	
	public Transform m_raccoonTransformToLookAt;
	private ButtonSoundsHandler m_buttonSoundHandler;

	/// <summary>
	/// Tween callbacks and OnGUI branch on this value. It reads MOVING or QUITIDLING while a tween
	/// chain runs, and a callback sets the view state only when the move finishes.
	/// </summary>
	private CameraState m_state;
	/// <summary>
	/// Seconds without a touch in MAINVIEW before idling restarts; m_inactiveTimer counts down from
	/// this value. For example, after 10 s with no touches, CheckForIdling calls StartIdling.
	/// </summary>
	private float m_timeBeforeIdling = 10.0f;
	private float m_inactiveTimer;
	/*
	 * IDLING
	 */
	public iTween.EaseType m_lookAtIdlingEaseType;
	/// <summary>
	/// Look duration used when turning back to the raccoon from idling. QuitIdling and StartIdling
	/// also use it for any view that has no look time of its own.
	/// </summary>
	public float m_timeToLookAfterIdling;
	public Transform[] m_idlingPath;
	public iTween.EaseType m_idlingMoveEaseType = iTween.EaseType.linear;
	/// <summary>
	/// Passed to iTween as "speed" rather than "time", so the idling path takes longer the longer
	/// the path is.
	/// </summary>
	public float m_idlingMoveSpeed;
	public Transform[] m_exitIdlingPath;
	public iTween.EaseType m_exitIdlingMoveEaseType = iTween.EaseType.easeOutSine;
	public float m_exitIdlingTime;
	/*
	 * CREDITS
	 */

	private float m_height;
	private float m_width;
	/// <summary>
	/// Set when the dojo move triggers a level load. OnGUI then draws the loading box in the
	/// bottom-right fifth of the screen on every pass.
	/// </summary>
	private bool m_displayLoadingGUI;

	/// <summary>
	/// These rectangles are computed once in Start, in pixels, from the screen size at that moment.
	/// </summary>
	private Rect m_backButtonRect;
	
	private Rect m_dashboard_resetAchievementRect;
	private Rect m_openLeaderboardRect;
	private Rect m_openAchievementsRect;
	private Rect m_soundsRect;
	private Rect m_musicRect;

	private Rect m_restorePurchaseRect;
	private Rect m_removeAdsRect;	
	private Rect m_removedAdsRect;	
	private Rect m_purchaseProgressRect;
	/// <summary>
	/// True from a remove-ads tap until AdsPurchased reads "purchased" or the back button is
	/// pressed. While it is true, the progress box is shown.
	/// </summary>
	private bool m_purchaseInProgress;
	/// <summary>
	/// Stays null when no object is tagged InAppPurchase; the purchase buttons then only play their
	/// click.
	/// </summary>
	private InAppPurchase m_inAppPurchase;

	private int m_count;
	/// <summary>
	/// Filled once in Start with the objects active at that time. Handlers created later are not
	/// toggled by the sounds button.
	/// </summary>
	private SoundHandler[] m_soundHandlers;

	public Transform[] m_creditsPath;
	public float m_creditsMoveTime;
	public iTween.EaseType m_creditsEaseType = iTween.EaseType.easeOutSine;
	public Transform m_creditsLookAt;
	public float m_creditsTimeToLookAtTarget;	
	public float m_creditsTimeToLookAtRaccoon;	
	
	public TextMesh m_creditsTextMesh;
	
	/*
	 * TUTORIAL
	 */
	public Transform[] m_tutorialPath;
	public float m_tutorialMoveTime;
	public iTween.EaseType m_tutorialMoveEaseType = iTween.EaseType.easeOutSine;
	public Transform m_tutorialLookAt;
	public float m_tutorialTimeToLookAtTarget;	
	public float m_tutorialTimeToLookAtRaccoon;	
	public iTween.EaseType m_tutorialLookAtEaseType = iTween.EaseType.easeOutSine;
	public TutorialSlider m_tutorialSlider;
	
	/*
	 * SURVIVE
	 */
	public Transform[] m_survivorPath;
	public float m_survivorMoveTime;
	public iTween.EaseType m_survivorMoveEaseType = iTween.EaseType.easeOutSine;
	public Transform m_survivorLookAt;
	public float m_survivorTimeToLookAtTarget;	
	public float m_survivorTimeToLookAtRaccoon;	
	public iTween.EaseType m_survivorLookAtEaseType = iTween.EaseType.easeOutSine;
	/*
	 * OPTIONS
	 */
	public Transform[] m_optionsPath;
	public float m_optionsMoveTime;
	public iTween.EaseType m_optionsMoveEaseType = iTween.EaseType.easeOutSine;
	public Transform m_optionsLookAt;
	public float m_optionsTimeToLookAtTarget;	
	public float m_optionsTimeToLookAtRaccoon;	
	public iTween.EaseType m_optionsLookAtEaseType = iTween.EaseType.easeOutSine;
	/*
	 * DOJO
	 */
	public Transform[] m_dojoPath;
	public float m_dojoMoveTime;
	public iTween.EaseType m_dojoMoveEaseType = iTween.EaseType.easeOutSine;
	public Transform m_dojoLookAt;
	public float m_dojoTimeToLookAtTarget;	
	public iTween.EaseType m_dojoLookAtEaseType = iTween.EaseType.easeOutSine;
	
	/*
	 * GUI Styles
	 */
	public GUIStyle m_tapToStartGUIStyle;
	public GUIStyle m_backButtonGUIStyle;
	public GUIStyle m_restorePurchaseGUIStyle;
	public GUIStyle m_removeAdsGUIStyle;
	public GUIStyle m_confirmationGUIStyle;
	public GUIStyle m_confirmationYesGUIStyle;
	public GUIStyle m_confirmationNoGUIStyle;
	public GUIStyle m_dashboardGUIStyle;
	public GUIStyle m_resetAchievementGUIStyle;
	public GUIStyle m_openLeaderboardGUIStyle;
	public GUIStyle m_openAchievementsGUIStyle;
	public GUIStyle m_musicGUIStyle;
	public GUIStyle m_soundsGUIStyle;
	public GUIStyle m_removedAdsGUIStyle;
	public GUIStyle m_purchaseProgressGUIStyle;
	public GUIStyle m_loadingGUIStyle;
	
	public Texture2D m_musicOnTexture;
	public Texture2D m_musicOffTexture;
	public Texture2D m_soundsOnTexture;
	public Texture2D m_soundsOffTexture;
	public Texture2D m_fadeTexture;
	
	public MusicHandler m_musicHandler;
	
	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout = 0.0f;
		Application.runInBackground = true;
		Resources.UnloadUnusedAssets();

		m_width = Screen.width;
		m_height = Screen.height;

		// Restores normal speed in case time was left slowed; the inactivity timer counts with
		// Time.deltaTime, which scales with timeScale.
		if(Time.timeScale < 1.0f)
		{
			Time.timeScale = 1.0f;
		}

		// encrypt player prefs first code hard

		if(EncryptedPlayerPrefs.keys == null)
		{
			EncryptedPlayerPrefs.keys = new string[5];
			EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
			EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
			EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
			EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
			EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
		}
		
		// While FADING, CheckForIdling does nothing and OnGUI draws no state controls until the
		// fade callback FadingOver chooses the next state.
		m_state = CameraState.FADING;
		
		// MenuRotate 0 means start by idling with the menus lowered; 1 means go to the main view
		// with the menus left as they are. A missing key is treated as 0 and written, so
		// FadingOver finds it.
		if(EncryptedPlayerPrefs.HasKey("MenuRotate"))
		{
			int menuRotate = EncryptedPlayerPrefs.GetInt("MenuRotate", 0);
			if(menuRotate == 0)
			{
				DeactivateMenuAccess(true);
			}
		}
		else
		{
			EncryptedPlayerPrefs.SetInt("MenuRotate", 0);
			DeactivateMenuAccess(true);
		}

		m_inactiveTimer = m_timeBeforeIdling;
		
		// A missing Music key defaults to "on". Any stored value other than "on" counts as off.
		if(!EncryptedPlayerPrefs.HasKey("Music"))
		{
			EncryptedPlayerPrefs.SetString("Music", "on");
			m_musicGUIStyle.normal.background = m_musicOnTexture;
		}
		else
		{
			if(EncryptedPlayerPrefs.GetString("Music") == "on")
			{
				m_musicGUIStyle.normal.background = m_musicOnTexture;
				
			}
			else
			{
				m_musicGUIStyle.normal.background = m_musicOffTexture;
			}
		}
		
		// Read again after the branch above so a freshly written default also reaches the music
		// handler.
		if(EncryptedPlayerPrefs.GetString("Music") == "on")
		{
			m_musicHandler.EnableMusic(true);
		}
		else
		{
			m_musicHandler.EnableMusic(false);
		}

		if(!EncryptedPlayerPrefs.HasKey("Sounds"))
		{
			EncryptedPlayerPrefs.SetString("Sounds", "on");
			m_soundsGUIStyle.normal.background = m_soundsOnTexture;
		}
		else
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_soundsGUIStyle.normal.background = m_soundsOnTexture;
				
			}
			else
			{
				m_soundsGUIStyle.normal.background = m_soundsOffTexture;
			}
		}
		
		m_soundHandlers = FindObjectsOfType(typeof(SoundHandler)) as SoundHandler[];
		
		if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
		{
			foreach(SoundHandler soundHandler in m_soundHandlers)
			{
				soundHandler.EnableSound(true);
			}
		}
		else
		{
			foreach(SoundHandler soundHandler in m_soundHandlers)
			{
				soundHandler.EnableSound(false);
			}
		}

		// The credits text is built here and kept hidden until MovedToCredits shows it.
		m_creditsTextMesh.text = "Credits: \n \n";
		m_creditsTextMesh.text += "Game designer: \n";
		m_creditsTextMesh.text += "Sam Rivers \n\n";
		m_creditsTextMesh.text += "Art: \n";
		m_creditsTextMesh.text += "Lee Hart \n Kim Stone \n Max Field \n \n";
		m_creditsTextMesh.text += "Programmer: \n";
		m_creditsTextMesh.text += "Jamie Brook \n \n";
		m_creditsTextMesh.text += "Music and Sound: \n";
		m_creditsTextMesh.text += "Robin Vale \n \n";
		m_creditsTextMesh.text += "Special thanks: \n";
		m_creditsTextMesh.text += "Alex Moor \n Chris Lane \n Dana West";		
		
		m_creditsTextMesh.renderer.material.color = Color.black;
		m_creditsTextMesh.gameObject.active = false;
		
		// Fades in from 0.75 overlay opacity over 3 s, then calls FadingOver on this object.
		iTween.CameraFadeAdd(m_fadeTexture);
		iTween.CameraFadeFrom( iTween.Hash("amount", 0.75f, "time", 3.0f, "oncomplete", "FadingOver", "oncompletetarget", gameObject));

		// The back button is a square, 20% of screen height, in the top-left corner. At 1024x768
		// it is 153.6 px on each side.
		m_backButtonRect = new Rect(0.0f, 0.0f, m_height * 0.2f, m_height * 0.2f);
		
		// Three buttons sit in a row at 35% height, starting one button width left of 20% of the
		// width. At 1024x768 their x positions are 204.8 − 153.6 = 51.2, then 204.8 and 358.4.
		m_openLeaderboardRect = new  Rect(m_width * 0.2f - m_height * 0.2f, m_height * 0.35f, m_height * 0.2f, m_height * 0.2f);
		m_openAchievementsRect = new Rect(m_openLeaderboardRect.x + m_openLeaderboardRect.width, m_openLeaderboardRect.y, m_openLeaderboardRect.width, m_openLeaderboardRect.height);
		m_dashboard_resetAchievementRect = new Rect(m_openAchievementsRect.x + m_openAchievementsRect.width, m_openAchievementsRect.y, m_openAchievementsRect.width, m_openAchievementsRect.height);

		// The sounds and music row sits under the first row, shifted half a button to the right so
		// it is centred beneath it. At 1024x768 the x positions are 128 and 281.6, and both rows
		// have their centre at 281.6.
		m_soundsRect = new Rect(m_openLeaderboardRect.x + m_openLeaderboardRect.width / 2.0f, m_openLeaderboardRect.y + m_openLeaderboardRect.height, m_openLeaderboardRect.width, m_openLeaderboardRect.height);
		m_musicRect = new Rect(m_soundsRect.x + m_soundsRect.width, m_soundsRect.y, m_soundsRect.width, m_soundsRect.height);

		// The remove-ads and removed-ads boxes share one spot, and the AdsPurchased check draws
		// only one of them. Restore sits directly below. Width is 40% of screen height.
		m_removeAdsRect = new Rect(m_width * 0.625f, m_height * 0.35f, m_height * 0.4f, m_height * 0.2f);
		m_restorePurchaseRect = new Rect(m_removeAdsRect.x, m_removeAdsRect.y + m_removeAdsRect.height, m_removeAdsRect.width, m_removeAdsRect.height);
		m_removedAdsRect = new Rect(m_width * 0.625f, m_height * 0.35f, m_height * 0.4f, m_height * 0.2f);
		// Anchored so its bottom-right corner meets the screen's bottom-right corner.
		m_purchaseProgressRect = new Rect(m_width - m_height * 0.4f, m_height - m_height * 0.2f, m_height * 0.4f, m_height * 0.2f);

		GameObject temp;
		temp = GameObject.FindWithTag("InAppPurchase");
		if(temp)
		{
			m_inAppPurchase = temp.GetComponent<InAppPurchase>();
		}

		m_buttonSoundHandler = FindObjectOfType(typeof(ButtonSoundsHandler)) as ButtonSoundsHandler;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// LateUpdate runs after every Update in the frame, so input is checked once per frame
		// after the other scripts.
		EscapePressed();
		CheckForIdling();
	}

	void OnGUI()
	{
		// Only the label is drawn here; leaving idling is handled by CheckForIdling.
		if(m_state == CameraState.IDLING)
		{
			GUI.Box(new Rect(0.0f, 0.0f, 200.0f, 100.0f), "Tap to start.", m_tapToStartGUIStyle);
		}

		// The back button exists only in credits, tutorial and options. Pressing it hides the
		// slider and credits text, then turns the camera back through QuitIdling.
		if(m_state == CameraState.CREDITSVIEW || m_state == CameraState.TUTORIALVIEW || m_state == CameraState.OPTIONSVIEW)
		{
			if(GUI.Button(m_backButtonRect, string.Empty, m_backButtonGUIStyle))
			{
				m_tutorialSlider.Activate(false);
				m_creditsTextMesh.gameObject.active = false;
				
				if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				{
					m_buttonSoundHandler.PlayBackButton();
				}
				GoToMainView();
				// Cleared so a pending progress box is not shown the next time options opens.
				m_purchaseInProgress = false;
			}
			if(m_state == CameraState.OPTIONSVIEW)
			{
				DisplayOptionGUI();
			}
		}

		if(m_displayLoadingGUI)
		{
			GUI.Box(new Rect(m_width - m_width / 5.0f, m_height - m_height / 6.0f, m_width / 5.0f, m_height / 6.0f), string.Empty, m_loadingGUIStyle);
		}	
	}
	
	/// <summary>
	/// Runs on every OnGUI pass in OPTIONSVIEW. GUI.Button returns true only on the pass where a
	/// click lands, so each block handles one tap.
	/// </summary>
	private void DisplayOptionGUI()
	{
		if(GUI.Button(m_dashboard_resetAchievementRect, string.Empty, m_dashboardGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_buttonSoundHandler.PlayButtonSound();
			}
			// The dashboard views open only for a logged-in user; otherwise the tap just plays its
			// click.
			if(OpenFeintController.IsUserLoggedIn())
			{
				OpenFeintController.ViewDashboard();
			}
		}
		if(GUI.Button(m_openLeaderboardRect, string.Empty, m_openLeaderboardGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_buttonSoundHandler.PlayButtonSound();
			}
			if(OpenFeintController.IsUserLoggedIn())
			{
				OpenFeintController.ViewLeaderboards();
			}
		}
		if(GUI.Button(m_openAchievementsRect, string.Empty, m_openAchievementsGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_buttonSoundHandler.PlayButtonSound();
			}
			if(OpenFeintController.IsUserLoggedIn())
			{
				OpenFeintController.ViewAchievements();
			}
		}

		if(GUI.Button(m_musicRect, string.Empty, m_musicGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_buttonSoundHandler.PlayButtonSound();
			}
			// Stored value, icon and handler are flipped together so they stay in step.
			if(EncryptedPlayerPrefs.GetString("Music") == "on")
			{
				m_musicGUIStyle.normal.background = m_musicOffTexture;
				EncryptedPlayerPrefs.SetString("Music", "off");
				m_musicHandler.EnableMusic(false);
			}
			else
			{
				m_musicGUIStyle.normal.background = m_musicOnTexture;
				EncryptedPlayerPrefs.SetString("Music", "on");
				m_musicHandler.EnableMusic(true);
			}
		}

		if(GUI.Button(m_soundsRect, string.Empty, m_soundsGUIStyle))
		{
			// Checked before the toggle below, so the click plays when turning sounds off but not
			// when turning them on.
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_buttonSoundHandler.PlayButtonSound();
			}
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_soundsGUIStyle.normal.background = m_soundsOffTexture;
				EncryptedPlayerPrefs.SetString("Sounds", "off");
				
				foreach(SoundHandler soundHandler in m_soundHandlers)
				{
					soundHandler.EnableSound(false);
				}
			}
			else
			{
				m_soundsGUIStyle.normal.background = m_soundsOnTexture;
				EncryptedPlayerPrefs.SetString("Sounds", "on");
				
				foreach(SoundHandler soundHandler in m_soundHandlers)
				{
					soundHandler.EnableSound(true);
				}
			}
		}
		
		// Restore appears only while the NewInstall key is absent and ads are not yet purchased.
		if(!EncryptedPlayerPrefs.HasKey("NewInstall"))
		{
			if(EncryptedPlayerPrefs.GetString("AdsPurchased") != "purchased")
			{	
				if(GUI.Button(m_restorePurchaseRect, string.Empty, m_restorePurchaseGUIStyle))
				{
					if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
					{
						m_buttonSoundHandler.PlayButtonSound();
					}
					if(m_inAppPurchase)
					{
						m_inAppPurchase.RestorePreviousPurchases();
					}
				}
			}
		}
		// The remove-ads button and the purchased box below depend on the same AdsPurchased value,
		// so exactly one of them is drawn.
		if(EncryptedPlayerPrefs.GetString("AdsPurchased") != "purchased")
	    {
			if(GUI.Button(m_removeAdsRect, string.Empty, m_removeAdsGUIStyle))
			{
				if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				{
					m_buttonSoundHandler.PlayButtonSound();
				}
				if(m_inAppPurchase)
				{
					m_purchaseInProgress = true;
					m_inAppPurchase.RemoveAds();
				}
			}
		}
		// Once the purchase is stored, the progress flag is cleared on every pass, which ends the
		// indicator.
		if(EncryptedPlayerPrefs.GetString("AdsPurchased") == "purchased")
		{
			GUI.Box(m_removedAdsRect, string.Empty, m_removedAdsGUIStyle);
			m_purchaseInProgress = false;
		}

		if(m_purchaseInProgress)
		{
			GUI.Box(m_purchaseProgressRect, string.Empty, m_purchaseProgressGUIStyle);
		}
	}
	
	private void DisplayConfirmation()
	{
	}
	
	
	private void EscapePressed()
	{
		// Escape quits from any state, including in the middle of a tween.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();
		}
	}
	
	private void ResetAchievements()
	{
		if(GameCenterBinding.isGameCenterAvailable())
		{
			// Reset all the playerprefs
			string adsPurchased = EncryptedPlayerPrefs.GetString("AdsPurchased");
			string sound = EncryptedPlayerPrefs.GetString("Sounds");
			string music = EncryptedPlayerPrefs.GetString("Music");
			
			PlayerPrefs.DeleteAll();
			
			EncryptedPlayerPrefs.SetString("AdsPurchased", adsPurchased);
			EncryptedPlayerPrefs.SetInt("MenuRotate", 1);
			EncryptedPlayerPrefs.SetString("Sounds", sound);
			EncryptedPlayerPrefs.SetString("Music", music);
			
			GameCenterBinding.resetAchievements();
		}
	}
	
	/// <summary>
	/// Runs as the fade-in oncomplete. With MenuRotate 1, Start left the menus untouched, so only
	/// the state changes here.
	/// </summary>
	private void FadingOver()
	{
		if(EncryptedPlayerPrefs.HasKey("MenuRotate"))
		{	
			int menuRotate = EncryptedPlayerPrefs.GetInt("MenuRotate", 0);
			if(menuRotate == 0)
			{
				StartIdling();
			}
			else
			{
				m_state = CameraState.MAINVIEW;
			}
		}
		else
		{
			EncryptedPlayerPrefs.SetInt("MenuRotate", 0);
			StartIdling();
		}
		// Removes the overlay added in Start; MoveToDojo adds a new one when it needs to.
		iTween.CameraFadeDestroy();
	}

	/// <summary>
	/// In MAINVIEW the timer counts down by frame time and resets on any touch. When it reaches
	/// zero, MenuRotate is set to 0 so the next scene load also opens idling. In IDLING, a tap or
	/// click leaves idling and stores 1.
	/// </summary>
	private void CheckForIdling()
	{
		if(m_state == CameraState.MAINVIEW)
		{
			m_inactiveTimer -= Time.deltaTime;
			
			m_count = Input.touchCount;
			if(m_count > 0)
			{
				m_inactiveTimer = m_timeBeforeIdling;
			}

			if(m_inactiveTimer <= 0.0f)
			{
				EncryptedPlayerPrefs.SetInt("MenuRotate", 0);
				StartIdling();
			}
		}
		else if(m_state == CameraState.IDLING)
		{
			// Mouse clicks count only on desktop players and editors; touches are checked on all
			// platforms.
			if(Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXEditor || 
				Application.platform == RuntimePlatform.WindowsEditor)
			{
				if(Input.GetMouseButtonDown(0))
				{
					EncryptedPlayerPrefs.SetInt("MenuRotate", 1);
					QuitIdling();
				}
			}

			m_count = Input.touchCount;
			if(m_count > 0)
			{
				EncryptedPlayerPrefs.SetInt("MenuRotate", 1);
				QuitIdling();
			}
		}
	}
	
	/// <summary>
	/// True lowers both the menu access and the survive modes; false raises only the menu access.
	/// </summary>
	private void DeactivateMenuAccess(bool deactivate)
	{
		if(deactivate)
		{
			m_menuAccess.GoDown();
			m_surviveModes.GoDown();
		}
		else
		{
			m_menuAccess.GoUp();
		}
	}

	/// <summary>
	/// Hides the credits text and lowers the menus, then starts the look-and-path loop. The
	/// SURVIVORVIEW check must come before m_state is overwritten, so leaving the survivor view
	/// uses its own look time.
	/// </summary>
	public void StartIdling()
	{
		m_creditsTextMesh.gameObject.active = false;
		DeactivateMenuAccess(true);
		
		if(m_state == CameraState.SURVIVORVIEW)
		{
			LookToPlayerIdlingView(m_survivorTimeToLookAtRaccoon);
		}
		else
		{
			LookToPlayerIdlingView(m_timeToLookAfterIdling);
		}
		m_state = CameraState.IDLING;
	}
	
	private void LookToPlayerIdlingView(float time)
	{
		// Stops any running path move so it does not fight the look tween. The chain then
		// continues with MoveToIdlingPath.
		iTween.Stop(gameObject, "move");
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_raccoonTransformToLookAt, "time", time, "easeType", m_lookAtIdlingEaseType, "oncomplete", "MoveToIdlingPath", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Picks how long to turn back based on the view being left. Any other state, such as MOVING or
	/// MAINVIEW, keeps 0 and turns instantly. QUITIDLING tells FinishedIdling to enter the main
	/// view instead of looping the idle again.
	/// </summary>
	private void QuitIdling()
	{
		/*
		 * New function to quit idle from any menus
		 */
		float timeToLookAtPlayer = 0.0f;
		switch(m_state)
		{
		case CameraState.IDLING:
			timeToLookAtPlayer = m_timeToLookAfterIdling;
			break;
		case CameraState.CREDITSVIEW:
			timeToLookAtPlayer = m_creditsTimeToLookAtRaccoon;
			break;
		case CameraState.TUTORIALVIEW:
			timeToLookAtPlayer = m_tutorialTimeToLookAtRaccoon;
			break;
		case CameraState.OPTIONSVIEW:
			timeToLookAtPlayer = m_optionsTimeToLookAtRaccoon;
			break;
		case CameraState.SURVIVORVIEW:
			timeToLookAtPlayer = m_survivorTimeToLookAtRaccoon;
			break;
		}
		m_state = CameraState.QUITIDLING;
		LookToPlayerMainView(timeToLookAtPlayer);
	}
	
	/// <summary>
	/// The chain runs LookTo raccoon, then MoveToPlayer along the exit path, then FinishedIdling.
	/// </summary>
	private void LookToPlayerMainView(float _timeToLookAtPlayer)
	{
		iTween.Stop(gameObject, "move");
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_raccoonTransformToLookAt, "time", _timeToLookAtPlayer, "easeType", m_lookAtIdlingEaseType, "oncomplete", "MoveToPlayer", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Like credits, options and dojo, this starts a chain: look at the target, run MoveToX along
	/// its path, then MovedToX sets the final state.
	/// </summary>
	public void GoToTutorial()
	{
		m_state = CameraState.MOVING;
		DeactivateMenuAccess(true);
		LookToTutorial();
	}
	
	private void LookToTutorial()
	{
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_tutorialLookAt, "time", m_tutorialTimeToLookAtTarget, "easeType", m_tutorialLookAtEaseType, "oncomplete", "MoveToTutorial", "oncompletetarget", gameObject));
	}
	
	public void GoToCredits()
	{
		m_state = CameraState.MOVING;
		DeactivateMenuAccess(true);
		LookToCredits();
	}

	private void LookToCredits()
	{
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_creditsLookAt, "time", m_creditsTimeToLookAtTarget, "easeType", m_creditsEaseType, "oncomplete", "MoveToCredits", "oncompletetarget", gameObject));
	}
	
	public void GoToOptions()
	{
		m_state = CameraState.MOVING;
		DeactivateMenuAccess(true);
		LookToOptions();
	}
	
	private void LookToOptions()
	{
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_optionsLookAt, "time", m_optionsTimeToLookAtTarget, "easeType", m_optionsLookAtEaseType, "oncomplete", "MoveToOptions", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Its chain ends in MovedToDojo, which either shows the tutorial or loads the next scene.
	/// </summary>
	public void GoToDojo(SurviveDifficulty difficulty)
	{
		m_state = CameraState.MOVING;
		DeactivateMenuAccess(true);
		LookToDojo();
	}
	
	private void LookToDojo()
	{
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_dojoLookAt, "time", m_dojoTimeToLookAtTarget, "easeType", m_dojoLookAtEaseType, "oncomplete", "MoveToDojo", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Unlike the other GoTo methods, this leaves the menu access where it is.
	/// </summary>
	public void GoToSurvivorView()
	{
		m_state = CameraState.MOVING;
		LookToSurvivor();
	}
	
	private void LookToSurvivor()
	{
		iTween.LookTo( gameObject, iTween.Hash("looktarget", m_survivorLookAt, "time", m_survivorTimeToLookAtTarget, "easeType", m_survivorLookAtEaseType, "oncomplete", "MoveToSurvivorView", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The back button returns through the same chain used to leave idling.
	/// </summary>
	public void GoToMainView()
	{
		QuitIdling();
	}
	
	/* 
	 * ON Complete functions for iTweens
	 */
	
	private void MoveToIdlingPath()
	{
		iTween.Stop(gameObject, "move");
		// A looktime of 0 keeps the camera facing the raccoon on every frame of the path. When the
		// path ends, FinishedIdling restarts the loop unless the state is QUITIDLING.
		iTween.MoveTo( gameObject, iTween.Hash("path", m_idlingPath, "speed", m_idlingMoveSpeed, "easeType", m_idlingMoveEaseType, "looktarget", m_raccoonTransformToLookAt, "looktime", 0.0f, "oncomplete", "FinishedIdling", "oncompletetarget", gameObject));
	}
	
	private void MoveToTutorial()
	{
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_tutorialPath,"time", m_tutorialMoveTime, "easeType", m_tutorialMoveEaseType, "looktarget", m_tutorialLookAt, "looktime", 0.0f, "oncomplete", "MovedToTutorial", "oncompletetarget", gameObject));
	}
	
	private void MovedToTutorial()
	{
		m_state = CameraState.TUTORIALVIEW;
		m_tutorialSlider.Activate(true);
	}
	
	private void MoveToCredits()
	{
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_creditsPath, "time", m_creditsMoveTime, "easeType", iTween.EaseType.linear, "looktarget", m_creditsLookAt, "looktime", 0, "oncomplete", "MovedToCredits", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// The text is shown only after arrival, so it is hidden during the move.
	/// </summary>
	private void MovedToCredits()
	{
		m_creditsTextMesh.gameObject.active = true;
		m_state = CameraState.CREDITSVIEW;
	}
	
	private void MoveToOptions()
	{
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_optionsPath,"time", m_optionsMoveTime, "easeType", m_optionsMoveEaseType, "looktarget", m_optionsLookAt, "looktime", 0.0f, "oncomplete", "MovedToOptions", "oncompletetarget", gameObject));
	}
	
	private void MoveToDojo()
	{
		// Fades to 0.35 during the move only when FirstTime is "no", which is the case where
		// MovedToDojo goes on to load a level.
		if(EncryptedPlayerPrefs.HasKey("FirstTime") && EncryptedPlayerPrefs.GetString("FirstTime") == "no")
		{
			iTween.CameraFadeAdd(m_fadeTexture);
			iTween.CameraFadeTo(0.35f, m_dojoMoveTime);
		}
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_dojoPath,"time", m_dojoMoveTime, "easeType", m_dojoMoveEaseType, "looktarget", m_dojoLookAt, "looktime", 0.0f, "oncomplete", "MovedToDojo", "oncompletetarget", gameObject));
	}
	
	private void MovedToDojo()
	{
		// Toggle if first time here
		if(!EncryptedPlayerPrefs.HasKey("FirstTime") || EncryptedPlayerPrefs.GetString("FirstTime") == "yes")
		{
			EncryptedPlayerPrefs.SetString("FirstTime", "yes");
			m_tutorialSlider.Activate(true);
		}
		else
		{
			m_displayLoadingGUI = true;
			// Loads the scene that follows this one in build order.
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	
	private void MovedToOptions()
	{
		m_state = CameraState.OPTIONSVIEW;
	}
	
	private void MoveToSurvivorView()
	{
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_survivorPath,"time", m_survivorMoveTime, "easeType", m_survivorMoveEaseType, "looktarget", m_survivorLookAt, "looktime", 0.0f, "oncomplete", "MovedToSurvivorView", "oncompletetarget", gameObject));
	}
	
	private void MovedToSurvivorView()
	{
		m_state = CameraState.SURVIVORVIEW;
	}
	
	private void MoveToPlayer()
	{
		// Refills the idle countdown so the main view starts with the full delay once
		// FinishedIdling sets MAINVIEW.
		m_inactiveTimer = m_timeBeforeIdling;
		iTween.Stop(gameObject, "move");
		iTween.MoveTo( gameObject, iTween.Hash("path", m_exitIdlingPath,"time", m_exitIdlingTime, "easeType", m_exitIdlingMoveEaseType, "looktarget", m_raccoonTransformToLookAt, "looktime", 0.0f, "oncomplete", "FinishedIdling", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Shared callback for the idling path and the exit path. In QUITIDLING, the return is
	/// complete: the state becomes MAINVIEW and the menu is raised. Otherwise the idling path has
	/// ended and idling starts over.
	/// </summary>
	private void FinishedIdling()
	{
		if(m_state == CameraState.QUITIDLING)
		{
			m_state = CameraState.MAINVIEW;
			DeactivateMenuAccess(false);
		}
		else
		{
			StartIdling();
		}
	}
	
	public bool IsActive()
	{
		// True only in MAINVIEW and SURVIVORVIEW. It is false while idling, fading, moving and in
		// every other view.
		if(m_state == CameraState.MAINVIEW || m_state == CameraState.SURVIVORVIEW)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public CameraState GetCameraState()
	{
		return m_state;
	}
	
	void OnDrawGizmos()
	{
		// Draws the dojo path in the editor's scene view.
		iTween.DrawPath(m_dojoPath);
	}
}
