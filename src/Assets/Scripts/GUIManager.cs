/*
 * Draws the game's whole immediate-mode interface: the in-game HUD, the pause menu, the
 * after-death fade and the dead-menu stats screen. Awake sizes every rect once from the screen
 * size and picks low- or high-resolution fonts, and OnGUI then chooses each call which screen to
 * draw from a few shared flags (m_paused, m_playerIsDead, m_menuIsFading, m_isDisplayingAds,
 * m_displayingTutorial). Player and the animation helper scripts drive it through the public
 * setters and getters at the bottom, and some helpers resize or slide its rects back through them.
 * Pause and resume are two-stage: a menu button starts a raccoon animation, and CheckForRestart
 * acts only once that animation is back to idle, after which DisplayFading runs the background
 * fade. Music and sound settings are read from and written to EncryptedPlayerPrefs as the strings
 * "on" and "off".
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {
	
	/// <summary>
	/// Source of every value shown on screen: score, lives, energy, combo, reward state and the
	/// dead-menu stats.
	/// </summary>
	public Player m_player;
	
	public ControlManager m_controlManager;

	/// <summary>
	/// Full-screen tutorial overlay; while it is shown, OnGUI draws only the back button.
	/// </summary>
	public TutorialSlider m_tutorialSlider;

	//GUI on game
	
	// Background
	public GUITexture m_comboBackgroundTexture;
	// Text
	public GUIText m_comboGUIText;
	
	// Material
	public Material m_comboMaterial_HD;
	public Material m_comboMaterial_LD;
	
	// Handler for all animations
	public ScaleComboBackground m_scaleComboHolder;
	public ScaleReward m_scaleReward;
	public SlideReward m_slideReward;
	public PopUpRewardTimer m_popUpRewardTimer;
	public AOEAttackHandler m_aoeAttackHandler;
	public KillingSpreeHandler m_killingSpreeHandler;
	public StampHandler m_stampHandler;
	
	//GUI on Menu

	// Menu, raccoon and background
	public GameObject m_menuRaccoon;
	public GameObject m_menuBackground;
	public Material m_menuBackgroundMaterial;
	public AnimateKungFuMenu m_raccoon;
	
	// Fonts
	public Font m_HDFont;
	public Font m_LDFont;
	public Font m_comboHDFont;
	public Font m_comboLDFont;
	public Font m_statsHDFont;
	public Font m_statsLDFont;

	// Notification GUI Textures

	public GUINotification m_circleRoundNotification;
	public GUINotification m_rewardUpNotification;
	public GUINotification m_fightNotification;

	public GUINotification m_energyRewardNotification;
	public GUINotification m_pointsRewardNotification;
	public GUINotification m_healthRewardNotification;
	public GUINotification m_staffRewardNotification;
	public GUINotification m_invincibleRewardNotification;
	public GUINotification m_slowmoRewardNotification;

	public GUINotification m_newHighScoreNotification;
	public GUINotification m_comboSpreeNotification;
	public GUINotification m_deadGameOverNotification;
	public GUINotification m_deadAppreciationNofification;
	
	// Combo Spree Texture
	public AudioClip[] m_comboSpreeSounds;
	public Texture2D[] m_comboSpreeTextures;
	public Texture2D[] m_appreciationTextures;
	public Texture2D[] m_stampTextures;
	public Texture2D m_loadingTexture;

	// Various Reward Textures
	public Texture2D[] m_energyRewardsTextures;
	public Texture2D[] m_pointRewardsTextures;
	public Texture2D[] m_healthRewardsTextures;
	public Texture2D[] m_longstaffRewardsTextures;
	public Texture2D[] m_slowmotionRewardsTextures;
	public Texture2D[] m_invincibleRewardsTextures;
	public Texture2D[] m_killeveryoneRewardsTextures;
	/// <summary>
	/// Last texture chosen by SetRewardTexture; a reward type with no case there leaves the
	/// previous one in place.
	/// </summary>
	private Texture2D m_rewardTexture;
	
	// Various GUIStyles (to display textures with)
	public GUIStyle m_pauseGUIStyle;
	public GUIStyle m_scoreGUIStyle;
	public GUIStyle m_healthBGGUIStyle;
	public GUIStyle m_healthPBGUIStyle;
	public GUIStyle m_energyBGDGUIStyle;
	public GUIStyle m_energyPBGUIStyle;
	public GUIStyle m_rewardTimerBGGUIStyle;
	public GUIStyle m_rewardTimerGUIStyle;
	public GUIStyle m_GUIStyleRewardButton;
	public GUIStyle m_statsTextGUIStyle;
	public GUIStyle m_statsDeadMenuGUIStyle;
	public GUIStyle m_stampGUIStyle;
	public GUIStyle m_bannerBottomGUIStyle;
	public GUIStyle m_bannerTopGUIStyle;
	public GUIStyle m_leaderboardGUIStyle;
	public GUIStyle m_achievementsGUIStyle;
	public GUIStyle m_playAgainGUIStyle;
	public GUIStyle m_menuGUIStyle;
	public GUIStyle m_tutorialGUIStyle;
	public GUIStyle m_backButtonGUIStyle;
	public GUIStyle m_pauseMenuBannerTopGUIStyle;
	public GUIStyle m_pauseMenuBannerBottomGUIStyle;
	public GUIStyle m_pauseMenuResumeGUIStyle;
	public GUIStyle m_pauseMenuRestartGUIStyle;
	public GUIStyle m_pauseMenuHomeGUIStyle;
	public GUIStyle m_pauseMenuSoundsGUIStyle;
	public GUIStyle m_pauseMenuMusicGUIStyle;
	public Texture2D m_musicOnTexture;
	public Texture2D m_musicOffTexture;
	public Texture2D m_soundsOnTexture;
	public Texture2D m_soundsOffTexture;
	
	// Conditions
	private bool m_paused;
	/// <summary>
	/// Set through SetAdDisplaying; hides the HUD, blocks pausing by Escape and stops the menu fade
	/// while true.
	/// </summary>
	private bool m_isDisplayingAds;
	
	/// <summary>
	/// Read once in Awake; "Hard" and "Normal" pick a leaderboard, and any other value falls back
	/// to the Hard id.
	/// </summary>
	private string m_difficulty;

	/// <summary>
	/// Grows from 0 after death; at 1 the dead menu takes over and the background alpha stops
	/// rising.
	/// </summary>
	private float m_deathTimer;
	/// <summary>
	/// The timer reaches 1 once the summed unscaled delta time reaches 10 s, since each step adds
	/// delta times 0.1.
	/// </summary>
	private float m_deathSpeed = 0.1f;

	/// <summary>
	/// Leaderboard ids passed to OpenFeintController when viewing or reporting scores.
	/// </summary>
	private int m_androidLeaderBoardNormalId = 996146;
	private int m_androidLeaderBoardHardId = 996156;

	private bool m_playerIsDead;
	private bool m_mainCameraIsActive;
	private bool m_playerWillAOEAttack;
	
	/// <summary>
	/// Latches after one Escape press so a held or repeated key does not pause or load twice;
	/// DisplayInGameMenu and a refused PauseGame clear it.
	/// </summary>
	private bool m_requestedEscape;

	private bool m_displayingTutorial;
	/// <summary>
	/// Set by the pause menu's restart button; CheckForRestart reloads the scene once the raccoon
	/// is idle again.
	/// </summary>
	private bool m_restarting;
	/// <summary>
	/// Makes DisplayDeadMenu submit the score only on its first call.
	/// </summary>
	private bool m_submitedScore;
	private bool m_canDisplayRewardTimer;
	private bool m_canDisplayRewardButton;

	private float m_fadeTimer; // time it takes to fade when menu opens or closes
	/// <summary>
	/// Fade-in adds 0.75 per unscaled second, so about 1.33 s of summed delta to reach 1; fade-out
	/// adds 0.25, so about 4 s.
	/// </summary>
	private float m_fadeInTimeSpeed = 0.75f;
	private float m_fadeOutTimeSpeed = 0.25f;
	/// <summary>
	/// Maximum alpha of the menu background, reached when a fade timer is at 1.
	/// </summary>
	private float m_fadePercentage = 0.85f;
	private bool m_menuIsFading;
	private bool m_menuIsFadingIn;
	private bool m_menuIsFadingOut;
	private bool m_isResuming;
	private bool m_displayLoading;
	/// <summary>
	/// Time scale in force when the game was paused; restored when the fade-out ends.
	/// </summary>
	private float m_previousTimeScale = 1.0f;

	/// <summary>
	/// True while an iTween pulse of the tutorial button is running, so DisplayDeadMenuStats does
	/// not start a second one.
	/// </summary>
	private bool m_scalingTutorialButton;
	
	// Screen dimensions
	private int m_width, m_height;
	
	// The Rects each GUI Texture will be put on
	private Rect m_scoreRect;
	// In Game
	private Rect m_pauseRect;
	/// <summary>
	/// Pause button is a square at the top-left corner.
	/// </summary>
	private float m_pauseButtonWidth, m_pauseButtonHeight;
	private float m_pauseButtonXPos, m_pauseButtonYPos;
	
	private Rect m_rewardButton;
	/// <summary>
	/// Centre of the reward button; ScaleButton keeps it fixed while the size changes.
	/// </summary>
	private Vector2 m_rewardPosition;
	private Vector2 m_rewardNormalSize;
	/// <summary>
	/// 1.3 times the normal size, the enlarged size SlideReward can animate towards.
	/// </summary>
	private Vector2 m_rewardExtraSize;
	
	/// <summary>
	/// Centre of the stamp, held fixed by ScaleButton in the same way as m_rewardPosition.
	/// </summary>
	private Vector2 m_stampPosition;
	private Vector2 m_stampNormalSize;
	
	private Rect m_rewardTimerBGRect, m_rewardTimerPBRect;
	private float m_rewardTimerPBPadding;
	private float m_rewardTimerPBWidth, m_rewardTimerPBHeight;
	private float m_rewardTimerPBXPos, m_rewardTimerPBYPos;
	private float m_rewardTimerBGHeight, m_rewardTimerBGWidth, m_rewardTimerBGXPos, m_rewardTimerBGYPos;
	
	private float m_rewardButtonWidth, m_rewardButtonHeight;
	private float m_rewardXpos, m_rewardYpos;
	
	private Rect m_healthBGDRect;
	private float m_healthBGDHeight, m_healthBGDWidth, m_healthBGDXPos, m_healthBGDYPos, m_healthBGDPadding;
	
	/// <summary>
	/// Its height is negative, so the filled bar grows upward from its y, which is the bottom of
	/// the bar area.
	/// </summary>
	private Rect m_healthPBRect;
	private float m_healthPBHeight, m_healthPBWidth, m_healthPBXPos, m_healthPBYPos, m_healthPBPadding;
	
	private Rect m_energyBGDRect;
	private float m_energyBGDHeight, m_energyBGDWidth, m_energyBGDXPos, m_energyBGDYPos;
	
	private Rect m_energyPBRect;
	private float m_energyPBHeight, m_energyPBWidth, m_energyPBXPos, m_energyPBYPos, m_energyPBPadding;
	
	// In Menu
	private Rect m_menuBannerBottom, m_menuBannerTop;
	private Rect m_menuResume, m_menuRestart, m_menuMenu, m_menuSoundsRect, m_menuMusicRect;
	
	// Dead Menu
	
	private Rect m_statsDeadMenuRect;
	private Rect m_scoreDeadMenuRect, 
	m_enemieskilledDeadMenuRect,
	m_accuracyDeadMenuRect,
	m_bestComboDeadMenuRect,
	m_highestHitDeadMenuRect;
	
	private Rect m_bannerTopRect;
	private Rect m_bannerBottomRect;
	
	private Rect m_playAgainDeadMenuRect;
	private Rect m_menuDeadMenuRect;
	private Rect m_leaderboardDeadMenuRect;
	private Rect m_achievementDeadMenuRect;
	
	private Rect m_stampDeadMenuRect;
	private Rect m_tutorialDeadMenuRect;
	/// <summary>
	/// Start and end of the tutorial button's pulse; both share the bottom screen edge and
	/// horizontal centre, so the button grows upward.
	/// </summary>
	private Rect m_tutorialFromDeadMenuRect;
	private Rect m_tutorialToDeadMenuRect;

	private Rect m_backButtonRect;

	private GUISoundsHandler m_GUISoundsHandler;
	public MusicHandler m_musicHandler;

	//AUDIOSOURCE PREFAB
	public OSAudioSource m_audioSourcePrefab;

	public float m_volume = 1f;

	//*********************************
	
	// Functions related to Unity
	// They are called when the game starts
	void Awake()
	{
		// Frees assets no longer referenced before the scene's GUI is set up.
		Resources.UnloadUnusedAssets();
		
		m_width = Screen.width;
		m_height = Screen.height;
		
		// Screens narrower than 800 pixels get the low-resolution fonts and combo material, wider
		// ones the HD set.
		if(m_width < 800)
		{
			m_scoreGUIStyle.font = m_LDFont;
			m_comboGUIText.font = m_comboLDFont;
			m_comboGUIText.material = m_comboMaterial_LD;
			m_statsTextGUIStyle.font = m_statsLDFont;
		}
		else
		{
			m_scoreGUIStyle.font = m_HDFont;
			m_comboGUIText.font = m_comboHDFont;
			m_comboGUIText.material = m_comboMaterial_HD;
			m_statsTextGUIStyle.font = m_statsHDFont;
		}
		
		// Pause Button In Game
		m_pauseButtonWidth = m_height/10;
		// Screen sizes are ints, so these divisions truncate before becoming floats; at 800x480
		// the pause button is 48x48.
		m_pauseButtonHeight = m_height/10;
		m_pauseButtonXPos = 0;
		m_pauseButtonYPos = 0;
		m_pauseRect = new Rect(m_pauseButtonXPos, m_pauseButtonYPos,
		                       m_pauseButtonWidth, m_pauseButtonHeight);
		
		// Reward button fills the bottom-right corner at one fifth of the width and half that
		// height; at 800x480 it is 160x80 at (640, 400).
		m_rewardButtonWidth = m_width/5;
		m_rewardButtonHeight = m_rewardButtonWidth * (0.5f);
		m_rewardXpos = m_width - m_rewardButtonWidth;
		m_rewardYpos = m_height - m_rewardButtonHeight;
		m_rewardButton = new Rect(m_rewardXpos, m_rewardYpos, m_rewardButtonWidth, m_rewardButtonHeight);
		
		m_rewardNormalSize = new Vector2(m_rewardButtonWidth, m_rewardButtonHeight);
		m_rewardExtraSize = new Vector2(m_rewardButtonWidth * (1.3f), m_rewardButtonHeight * (1.3f));
		
		// Centre of the button; at 800x480 it is (720, 440).
		m_rewardPosition = new Vector2(m_rewardXpos + (m_rewardButton.width)/2, m_rewardYpos + (m_rewardButton.height)/2);

		// Score
		float width = m_width/5;
		float height = m_height/10;
		float xPos = m_width - width;
		float yPos = 0;
		// Score box sits at the top-right, one fifth of the width and a tenth of the height.
		m_scoreRect = new Rect(xPos, yPos, width, height);
		
		// Health Bar
		m_healthBGDPadding = m_height/96;
		// Health background runs from below the pause button to above the reward row, padded each
		// side; at 800x480: padding 5, height 480-80-10-48 = 342, width 50, top 53.
		m_healthBGDHeight = m_height - (m_rewardButtonHeight) - (2 * m_healthBGDPadding) - m_pauseButtonHeight;
		m_healthBGDWidth = m_width/16;
		m_healthBGDXPos = 0;
		m_healthBGDYPos = m_pauseButtonHeight + (m_healthBGDPadding);
		
		m_healthBGDRect = new Rect(m_healthBGDXPos, m_healthBGDYPos, m_healthBGDWidth, m_healthBGDHeight);

		// Inner bar inset by height/36 each end; at 800x480 padding 13, height 342-26 = 316.
		m_healthPBPadding = m_height/36;
		m_healthPBHeight = m_healthBGDHeight - (2 * m_healthPBPadding);
		m_healthPBWidth = m_width/44;
		m_healthPBXPos = m_width/36;
		// Bottom edge of the inner bar, the point it grows up from; at 800x480 it is 480-80-5-13 =
		// 382, so the full bar spans 66 to 382.
		m_healthPBYPos = m_height - (m_rewardButtonHeight) - m_healthBGDPadding - m_healthPBPadding;
		
		m_healthPBRect = new Rect(m_healthPBXPos, m_healthPBYPos, m_healthPBWidth, -m_healthPBHeight);
		
		// Energy Bar
		m_energyBGDHeight = m_healthBGDHeight;
		m_energyBGDWidth = m_healthBGDWidth;
		// Energy background mirrors the health background against the right edge.
		m_energyBGDXPos = m_width - m_energyBGDWidth;
		m_energyBGDYPos = m_healthBGDYPos;
		
		m_energyBGDRect = new Rect(m_energyBGDXPos, m_energyBGDYPos, m_energyBGDWidth, m_energyBGDHeight);
		
		// Energy inner bar is placed width/20 from the right edge; at 800 wide that is x = 760.
		m_energyPBPadding = m_width/20;
		m_energyPBHeight = m_healthPBHeight;
		m_energyPBWidth = m_healthPBWidth;
		m_energyPBXPos = m_width - m_energyPBPadding;
		m_energyPBYPos = m_healthPBYPos;
		
		// Starts with a positive height, but DisplayEnergyBar sets a negative one every call, as
		// for health.
		m_energyPBRect = new Rect(m_energyPBXPos, m_energyPBYPos, m_energyPBWidth, m_energyPBHeight);
		
		// Combo Background
		float size = Screen.width/6;
		float sizeW = size;
		// Square inset centred on the GUITexture's position, a sixth of the screen width per side;
		// hidden until a combo above 1 is shown.
		m_comboBackgroundTexture.pixelInset = new Rect(-size/2, -sizeW/2, size, sizeW);
		m_comboBackgroundTexture.enabled = false;
		m_comboGUIText.enabled = false;

		// Reward Timer
		m_rewardTimerBGWidth = m_width * (0.25f);
		// Timer background is a quarter of the width, a quarter as tall, centred at the top; at
		// 800 wide it is 200x50 at x 300.
		m_rewardTimerBGHeight = m_rewardTimerBGWidth * (0.25f);
		m_rewardTimerBGXPos = (m_width/2) - (m_rewardTimerBGWidth * (0.5f));
		m_rewardTimerBGYPos = 0;
		
		float rewardTimerPBPadding = m_width * (0.03f);
		float rewardTimerPBOffSet = m_rewardTimerBGHeight * (0.45f);
		// Inner bar is 0.03 of the width narrower than the background and centred; at 800 wide it
		// is 176 wide at x 312, 22.5 below the top.
		m_rewardTimerPBWidth = (m_width*(0.25f)) - rewardTimerPBPadding;
		m_rewardTimerPBHeight = m_height * (0.03f);
		m_rewardTimerPBXPos = (m_width * (0.5f)) - (m_rewardTimerPBWidth/2);
		m_rewardTimerPBYPos = m_rewardTimerBGYPos + rewardTimerPBOffSet;
		
		m_rewardTimerBGRect = new Rect(m_rewardTimerBGXPos, m_rewardTimerBGYPos,
		                               m_rewardTimerBGWidth, m_rewardTimerBGHeight);
		// Width starts at zero; DisplayRewardTime sets it from the remaining reward time every
		// call.
		m_rewardTimerPBRect = new Rect(m_rewardTimerPBXPos, m_rewardTimerPBYPos,
		                               0, m_rewardTimerPBHeight);
		
		//*********************
		// In Game Menu
		float widthMenuBannerTop = m_width;
		// Pause menu banners cover the top and bottom sixths of the screen.
		float heightMenuBannerTop = m_height/6;
		float xPosMenuBannerTop = 0;
		float yPosMenuBannerTop = 0;
		
		m_menuBannerTop = new Rect(xPosMenuBannerTop, yPosMenuBannerTop,
		                           widthMenuBannerTop, heightMenuBannerTop);
		
		float widthMenuBannerBottom = m_width;
		float heightMenuBannerBottom = m_height/6;
		float xPosMenuBannerBottom = 0;
		float yPosMenuBannerBottom = m_height - heightMenuBannerBottom;
		
		m_menuBannerBottom = new Rect(xPosMenuBannerBottom, yPosMenuBannerBottom,
		                              widthMenuBannerBottom, heightMenuBannerBottom);
		
		// Restart
		float widthMenuResume = m_width/8;
		// The three pause buttons are squares of an eighth of the width.
		float heightMenuResume = widthMenuResume;
		
		float xPosMenuResume = (m_width/2f) - (widthMenuResume/2);
		float yPosMenuResume = (m_height/2f) - (heightMenuResume/2);
		
		// m_menuRestart is the centred button.
		m_menuRestart = new Rect(xPosMenuResume, yPosMenuResume,
		                         widthMenuResume, heightMenuResume);
		
		// Resume
		float widthMenuRestart = widthMenuResume;
		float heightMenuRestart = widthMenuResume;
		
		// m_menuResume sits one button width plus 5% of the screen width left of the centre
		// button.
		float xPosMenuRestart = xPosMenuResume - widthMenuRestart - (m_width * (0.05f));
		float yPosMenuRestart = yPosMenuResume;
		
		m_menuResume = new Rect(xPosMenuRestart, yPosMenuRestart,
		                        widthMenuRestart, heightMenuRestart);
		
		// Menu
		float widthMenuMenu = widthMenuResume;
		float heightMenuMenu = widthMenuResume;
		
		// m_menuMenu sits the same distance to the right.
		float xPosMenuMenu = xPosMenuResume + widthMenuMenu + (m_width * (0.05f));
		float yPosMenuMenu = yPosMenuResume;
		
		m_menuMenu = new Rect(xPosMenuMenu, yPosMenuMenu,
		                      widthMenuMenu, heightMenuMenu);
		
		// Sounds
		m_menuSoundsRect = new Rect((m_width - (m_height/4)), 0, (m_height/8), (m_height/8));
		
		// Music
		m_menuMusicRect = new Rect((m_width - (m_height/8)), 0, (m_height/8), (m_height/8));
		
		// Set the Music and Sounds textures (if needed)
		if(!EncryptedPlayerPrefs.HasKey("Music"))
		{
			// With no stored setting, music defaults to "on" and the setting is saved.
			EncryptedPlayerPrefs.SetString("Music", "on");
			m_pauseMenuMusicGUIStyle.normal.background = m_musicOnTexture;
		}
		else
		{
			// Any stored value other than "on" shows the off texture.
			if(EncryptedPlayerPrefs.GetString("Music") == "on")
				m_pauseMenuMusicGUIStyle.normal.background = m_musicOnTexture;
			else
				m_pauseMenuMusicGUIStyle.normal.background = m_musicOffTexture;
		}
		
		if(!EncryptedPlayerPrefs.HasKey("Sounds"))
		{
			EncryptedPlayerPrefs.SetString("Sounds", "on");
			m_pauseMenuSoundsGUIStyle.normal.background = m_soundsOnTexture;
		}
		else
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_pauseMenuSoundsGUIStyle.normal.background = m_soundsOnTexture;
			else
				m_pauseMenuSoundsGUIStyle.normal.background = m_soundsOffTexture;
		}
		
		// Dead Menu
		
		// Sets Dead Menu stats placement (front-end)
		float deadMenuStatsWidth = m_width/2;
		// Stats panel covers the left half of the screen and the top five sixths.
		float deadMenuStatsHeight = m_height * 5.0f/6.0f;
		float deadMenuStatsXPos = 0;
		float deadMenuStatsYPos = 0;
		
		m_statsDeadMenuRect = new Rect(deadMenuStatsXPos, deadMenuStatsYPos,
		                               deadMenuStatsWidth, deadMenuStatsHeight);
		
		// Sets Dead Menu score placement
		float deadMenuScoreWidth = m_width * (0.125f);
		float deadMenuScoreHeight = m_height * (0.05f);
		// Each stat label sits at fixed fractions of the screen, so the layout scales with
		// resolution.
		float deadMenuScoreXPos = m_width * (0.225f);
		float deadMenuScoreYPos = m_height * (0.220f);
		
		m_scoreDeadMenuRect = new Rect(deadMenuScoreXPos, deadMenuScoreYPos,
		                               deadMenuScoreWidth, deadMenuScoreHeight);
		
		// Sets Dead Menu enemies killed placement
		float deadMenuEnemiesKilledWidth = m_width * (0.1f);
		float deadMenuEnemiesKilledHeight = m_height * (0.05f);
		float deadMenuEnemiesKilledXPos = m_width * (0.33f);
		float deadMenuEnemiesKilledYPos = m_height * (0.31f);
		
		m_enemieskilledDeadMenuRect = new Rect(deadMenuEnemiesKilledXPos, deadMenuEnemiesKilledYPos,
		                                       deadMenuEnemiesKilledWidth, deadMenuEnemiesKilledHeight);
		
		// Sets Dead Menu attack accuracy placement
		float deadMenuAccuracyWidth = m_width * (0.1f);
		float deadMenuAccuracyHeight = m_height * (0.05f);
		float deadMenuAccuracyXPos = m_width * (0.33f);
		float deadMenuAccuracyYPos = m_height * (0.397f);
		
		m_accuracyDeadMenuRect = new Rect(deadMenuAccuracyXPos, deadMenuAccuracyYPos,
		                                  deadMenuAccuracyWidth, deadMenuAccuracyHeight);
		
		// Sets Dead Menu best combo placement
		float deadMenuBestComboWidth = m_width * (0.1f);
		float deadMenuBestComboHeight = m_height * (0.05f);
		float deadMenuBestComboXPos = m_width * (0.33f);
		float deadMenuBestComboYPos = m_height * (0.571f);
		
		m_bestComboDeadMenuRect = new Rect(deadMenuBestComboXPos, deadMenuBestComboYPos,
		                                   deadMenuBestComboWidth, deadMenuBestComboHeight);
		
		// Sets Dead Menu most rewarded kill placement
		float deadMenuHighestHitWidth = m_width * (0.1f);
		float deadMenuHighestHitHeight = m_height * (0.05f);
		float deadMenuHighestHitXPos = m_width * (0.33f);
		float deadMenuHighestHitYPos = m_height * (0.484f);
		
		m_highestHitDeadMenuRect = new Rect(deadMenuHighestHitXPos, deadMenuHighestHitYPos,
		                                    deadMenuHighestHitWidth, deadMenuHighestHitHeight);
		
		// Sets Dead Menu banner
		float bannerTopWidth = m_width;
		float bannerTopHeight = m_height/6;
		float bannerTopXPos = 0;
		float bannerTopYPos = 0;
		
		m_bannerTopRect = new Rect(bannerTopXPos, bannerTopYPos,
		                           bannerTopWidth, bannerTopHeight);
		
		// Sets Dead Menu subBanner
		float bannerBottomWidth = m_width;
		float bannerBottomHeight = m_height/6;
		float bannerBottomXPos = 0;
		float bannerBottomYPos = m_height - bannerBottomHeight;
		
		m_bannerBottomRect = new Rect(bannerBottomXPos, bannerBottomYPos,
		                              bannerBottomWidth, bannerBottomHeight);
		
		// Play-again fills the bottom-left corner and the menu button the bottom-right, each a
		// fifth wide and a sixth tall.
		m_playAgainDeadMenuRect = new Rect(0, (m_height) - (m_height/6), (m_width/5), (m_height/6));
		m_menuDeadMenuRect = new Rect((m_width) - (m_width/5), (m_height) - (m_height/6), (m_width/5), (m_height/6));
		
		// Leaderboard and achievement buttons reuse the top-right spots of the sounds and music
		// toggles.
		m_leaderboardDeadMenuRect = new Rect(m_width - (m_height/4), 0, (m_height/8), (m_height/8));
		m_achievementDeadMenuRect = new Rect(m_width - (m_height/8), 0, (m_height/8), (m_height/8));
		
		// Stamp is square, a sixth of the width.
		float stampWidth = m_width/6;
		float stampHeight = stampWidth;
		float stampXPos = m_width * (0.3f);
		float stampYPos = m_height * (0.05f);
		m_stampDeadMenuRect = new Rect(stampXPos, stampYPos, stampWidth, stampHeight);
		
		m_stampNormalSize = new Vector2(stampWidth, stampHeight);
		// Centre kept by ScaleButton when StampHandler resizes the stamp.
		m_stampPosition = new Vector2(stampXPos + (m_stampDeadMenuRect.width)/2, stampYPos + (m_stampDeadMenuRect.height)/2);
		
		// Tutorial button is height/6 square and centred horizontally; the target rect is
		// height/4, so one pulse grows it by half.
		m_tutorialDeadMenuRect = new Rect(m_width * (0.5f) - (m_height/12), (m_height) - (m_height/6), (m_height/6), (m_height/6));
		m_tutorialFromDeadMenuRect = m_tutorialDeadMenuRect;
		m_tutorialToDeadMenuRect = new Rect(m_width * (0.5f) - (m_height/8), (m_height) - (m_height/4), (m_height/4), (m_height/4));

		// Back button for the tutorial overlay, top-left, a fifth of the height square.
		m_backButtonRect = new Rect(0, 0, (m_height * 0.2f), (m_height * 0.2f));

		// Menu background starts fully transparent and inactive; the fades raise its alpha later.
		Color tempColor = m_menuBackgroundMaterial.color;
		tempColor.a = 0;
		m_menuBackgroundMaterial.color = tempColor;
		
		m_menuBackground.active = false;
		m_menuRaccoon.SetActiveRecursively(false);
		
		// Initialise the encrypted data
		
		if(EncryptedPlayerPrefs.keys == null)
		{
			// Fills the key array only when none has been set yet.
			EncryptedPlayerPrefs.keys = new string[5];
			EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
			EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
			EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
			EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
			EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		}
		
		// Defaults to "Normal" when no difficulty was stored.
		m_difficulty = EncryptedPlayerPrefs.GetString("Difficulty", "Normal");
		
		// Looked up once here and used for every button sound.
		m_GUISoundsHandler = FindObjectOfType(typeof(GUISoundsHandler)) as GUISoundsHandler;
		m_musicHandler.PlayInGameMusic();
	}
    
	/// <summary>
	/// Called by Unity for GUI events, possibly several times per frame, so every timer below
	/// advances per call. The tutorial overlay takes priority; otherwise it handles Escape, hides
	/// notifications when needed, then draws the menu, death or HUD view, and finally advances both
	/// fades.
	/// </summary>
	void OnGUI()
	{
		// While the tutorial is open only its back button is drawn and Escape is ignored.
		if(m_displayingTutorial)
		{
			if(GUI.Button(m_backButtonRect, string.Empty, m_backButtonGUIStyle))
			{
				m_displayingTutorial = false;
				m_tutorialSlider.Activate(false);
			}
			return;
		}

		EscapePressed();
		DeactivateNotifications();

		// Paused covers both the pause menu and the dead menu, since death sets m_paused once the
		// death timer completes.
		if(m_paused)
		{
			EnableGUICombo(false);
			CheckForRestart();

			if(m_playerIsDead)
				DisplayDeadMenu();
			else
			{
				if(!m_menuIsFading)
					DisplayInGameMenu();
			}
		}
		else
		{
			if(m_playerIsDead)
				DisplayAfterDeath();
			else if(!m_menuIsFading && m_mainCameraIsActive && !m_isDisplayingAds)
			{
				// The HUD is drawn only when no fade is running, the main camera is active and no
				// ad is shown.
				DisplayHealthBar();
				DisplayEnergyBar();
				DisplayScores();
				
				DisplayCombo();
				
				DisplayRewardTime();
				DisplayRewardButton();
				DisplayPauseButton();
			}
		}

		// Both fades run every call and return early when they have nothing to do.
		DisplayFadingAfterDeath();
		DisplayFading();
	}

	/// <summary>
	/// Runs each call between death and the dead menu; once the timer reaches 1 it sets m_paused,
	/// which moves OnGUI to DisplayDeadMenu from then on.
	/// </summary>
	void DisplayAfterDeath()
	{
		EnableGUICombo(false);

		// Dividing by timeScale cancels any slow motion, so the wait does not depend on it.
		m_deathTimer += (Time.deltaTime/Time.timeScale) * m_deathSpeed;
		
		// Turns the camera toward the world origin and starts the stamp animation with the texture
		// for this score.
		if(m_deathTimer >= 1)
		{
			m_paused = true;
			Camera.main.transform.LookAt(Vector3.zero);
			m_stampHandler.enabled = true;
			ChangeStampTexture();
			m_stampHandler.Activate();
		}
	}

	/// <summary>
	/// Maps the score to one of 12 stamp textures at thresholds 5k, 10k, 15k, 30k, 45k, 60k, 75k,
	/// 100k, 150k, 200k and 250k; for example 12,000 is below 15,000 and takes index 2.
	/// </summary>
	void ChangeStampTexture()
	{
		float score = m_player.GetScore();

		if(score < 5000)
			m_stampGUIStyle.normal.background = m_stampTextures[0];
		else if(score < 10000)
			m_stampGUIStyle.normal.background = m_stampTextures[1];
		else if(score < 15000)
			m_stampGUIStyle.normal.background = m_stampTextures[2];
		else if(score < 30000)
			m_stampGUIStyle.normal.background = m_stampTextures[3];
		else if(score < 45000)
			m_stampGUIStyle.normal.background = m_stampTextures[4];
		else if(score < 60000)
			m_stampGUIStyle.normal.background = m_stampTextures[5];
		else if(score < 75000)
			m_stampGUIStyle.normal.background = m_stampTextures[6];
		else if(score < 100000)
			m_stampGUIStyle.normal.background = m_stampTextures[7];
		else if(score < 150000)
			m_stampGUIStyle.normal.background = m_stampTextures[8];
		else if(score < 200000)
			m_stampGUIStyle.normal.background = m_stampTextures[9];
		else if(score < 250000)
			m_stampGUIStyle.normal.background = m_stampTextures[10];
		else
			m_stampGUIStyle.normal.background = m_stampTextures[11];
	}

	/// <summary>
	/// Runs after death: sets up the dead screen once, then raises the background alpha with
	/// m_deathTimer, and once the timer reaches 1 shows the raccoon.
	/// </summary>
	void DisplayFadingAfterDeath()
	{
		// Skips only when the player is alive and the death timer is under 1.
		if(!m_playerIsDead && m_deathTimer < 1)
			return;

		// The inactive background serves as a once-only flag for the setup below.
		if(!m_menuBackground.active)
		{
			// Set the display variables
			m_menuBackground.active = true;
			
			// Slow motion is ended so the death animations run at normal speed.
			if(Time.timeScale < 1)
				Time.timeScale = 1;

			m_deadGameOverNotification.enabled = true;
			m_deadGameOverNotification.Activate();

			// Appreciation texture: under 50,000 gets index 0, under 100,000 index 1, otherwise
			// index 2.
			if(m_player.GetScore() < 50000)
				m_deadAppreciationNofification.ChangeTexture(m_appreciationTextures[0]);
			else if(m_player.GetScore() < 100000)
				m_deadAppreciationNofification.ChangeTexture(m_appreciationTextures[1]);
			else
				m_deadAppreciationNofification.ChangeTexture(m_appreciationTextures[2]);

			m_deadAppreciationNofification.enabled = true;
			m_deadAppreciationNofification.Activate();

			// Play Music
			if(EncryptedPlayerPrefs.GetString("Music") == "on")
				m_musicHandler.PlayDeadMenuMusic();
		}
		
		// Alpha follows the death timer up to m_fadePercentage; at timer 0.5 it is 0.425.
		if(m_deathTimer < 1)
		{
			Color tempColor = m_menuBackgroundMaterial.color;
			tempColor.a = m_deathTimer * m_fadePercentage;
			m_menuBackgroundMaterial.color = tempColor;
		}
		else
		{
			// Called on every call once the timer reaches 1, not just once.
			m_menuRaccoon.SetActiveRecursively(true);

			m_raccoon.Death2();
		}
	}
	
	/// <summary>
	/// Advances the pause-menu fade. Fade-in ends by showing the raccoon, and fade-out ends by
	/// hiding the background, unpausing and restoring the saved time scale; it waits while an ad
	/// shows or a resume animation runs.
	/// </summary>
	void DisplayFading()
	{
		if(m_menuIsFading && !m_isDisplayingAds && !m_isResuming)
		{
			// Menu is set ti fade in
			if(m_menuIsFadingIn)
			{
				// Unscaled by dividing by timeScale, though PauseGame has already set it to 1.
				m_fadeTimer += (Time.deltaTime/Time.timeScale) * m_fadeInTimeSpeed;
				
				if(m_fadeTimer >= 1)
				{
					m_menuIsFadingIn = false;
					m_menuIsFading = false;
					m_menuRaccoon.SetActiveRecursively(true);
				}
				else
				{
					Color tempColor = m_menuBackgroundMaterial.color;
					tempColor.a = m_fadeTimer * m_fadePercentage;
					m_menuBackgroundMaterial.color = tempColor;
				}
			}
			else if(m_menuIsFadingOut)
			{
				// The fade-out only starts once CheckForRestart has cleared m_isResuming and set
				// m_menuIsFading.
				m_fadeTimer += (Time.deltaTime/Time.timeScale) * m_fadeOutTimeSpeed;
				
				if(m_fadeTimer >= 1)
				{
					m_menuBackground.active = false;
					m_paused = false;
					m_menuIsFadingOut = false;
					m_menuIsFading = false;
					// Only here does gameplay speed return to what it was before the pause.
					Time.timeScale = m_previousTimeScale;
				}
				else
				{
					Color tempColor = m_menuBackgroundMaterial.color;
					// Alpha falls from 0.85 toward 0; at timer 0.5 it is 0.425.
					tempColor.a = m_fadePercentage - ((m_fadeTimer) * m_fadePercentage);
					m_menuBackgroundMaterial.color = tempColor;
				}
			}
		}
	}

	/// <summary>
	/// Completes a restart or a resume only once the raccoon's action phase is "Idle1" or "Idle2",
	/// so its animation finishes first.
	/// </summary>
	void CheckForRestart()
	{
		// Restart either by restarting or returning to last action
		if(m_raccoon.GetActionPhase() == "Idle1" || m_raccoon.GetActionPhase() == "Idle2")
		{
			// Reloading the current scene starts a fresh game.
			if(m_restarting)
				Application.LoadLevel(Application.loadedLevel);
			else if(m_isResuming)
			{
				m_menuIsFading = true;
				m_isResuming = false;
				m_menuRaccoon.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Submits the score on the first call and draws the stats screen on every call.
	/// </summary>
	void DisplayDeadMenu()
	{
		// Flag set before the call, so the submit happens once even if the call fails.
		if(!m_submitedScore)
		{
			m_submitedScore = true;

			AddUserScore();
		}

		// Display Stats Menu
		DisplayDeadMenuStats();
	}

	/// <summary>
	/// iTween onupdate target; receives each interpolated Rect.
	/// </summary>
	void ScaleTutorialButton(Rect newSize)
	{
		m_tutorialDeadMenuRect = newSize;
	}

	/// <summary>
	/// Second half of the pulse: tweens back to the small rect over 1 s, then RestartScaleTutorial
	/// allows a new pulse.
	/// </summary>
	void ScaleBackTutorialButton()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", m_tutorialToDeadMenuRect, "to", m_tutorialFromDeadMenuRect,
		                                       "easetype", iTween.EaseType.linear, "onupdate", "ScaleTutorialButton",
		                                       "oncomplete", "RestartScaleTutorial", "oncompletetarget", gameObject, "time", 1f));
	}

	/// <summary>
	/// Clearing the flag lets DisplayDeadMenuStats start the next pulse, so the button keeps
	/// pulsing.
	/// </summary>
	void RestartScaleTutorial()
	{
		m_scalingTutorialButton = false;
	}

	/// <summary>
	/// Draws the dead menu: banners, five stats from Player, the tutorial button for the lowest
	/// stamp, four navigation buttons and the stamp on top.
	/// </summary>
	void DisplayDeadMenuStats()
	{
		GUI.Box(m_bannerBottomRect, " ", m_bannerBottomGUIStyle);
		GUI.Box(m_bannerTopRect, " ", m_bannerTopGUIStyle);
		
		GUI.Box(m_statsDeadMenuRect, string.Empty, m_statsDeadMenuGUIStyle);
		GUI.Label(m_scoreDeadMenuRect, m_player.GetScore().ToString("N0"), m_statsTextGUIStyle);
		GUI.Label(m_enemieskilledDeadMenuRect, m_player.GetEnemiesKilled().ToString(), m_statsTextGUIStyle);
		GUI.Label(m_accuracyDeadMenuRect, m_player.GetAttackAccuracy().ToString("f0"), m_statsTextGUIStyle);
		GUI.Label(m_bestComboDeadMenuRect, m_player.GetBestCombo().ToString(), m_statsTextGUIStyle);
		GUI.Label(m_highestHitDeadMenuRect, m_player.GetMostRewardedKill().ToString(), m_statsTextGUIStyle);

		// The tutorial button exists only when the lowest stamp was awarded, that is, a score
		// under 5000.
		if(m_stampGUIStyle.normal.background == m_stampTextures[0] && !m_scalingTutorialButton)
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", m_tutorialFromDeadMenuRect, "to", m_tutorialToDeadMenuRect,
			                                       "easetype", iTween.EaseType.linear, "onupdate", "ScaleTutorialButton",
			                                       "oncomplete", "ScaleBackTutorialButton", "oncompletetarget", gameObject, "time", 1f));

			m_scalingTutorialButton = true;
		}

		// The stamp check comes first, so the button is neither drawn nor clickable for higher
		// scores.
		if(m_stampGUIStyle.normal.background == m_stampTextures[0] && GUI.Button(m_tutorialDeadMenuRect, string.Empty, m_tutorialGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();

			m_tutorialSlider.Activate(true);

			m_displayingTutorial = true;
		}

		// The else-if chain handles at most one navigation click per call.
		if(GUI.Button(m_playAgainDeadMenuRect, string.Empty, m_playAgainGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// Modify background
			m_playAgainGUIStyle.normal.background = m_loadingTexture;
			m_playAgainGUIStyle.hover.background = m_loadingTexture;
			m_playAgainGUIStyle.active.background = m_loadingTexture;
			
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(GUI.Button(m_menuDeadMenuRect, string.Empty, m_menuGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// Modify background
			m_menuGUIStyle.normal.background = m_loadingTexture;
			m_menuGUIStyle.hover.background = m_loadingTexture;
			m_menuGUIStyle.active.background = m_loadingTexture;
			
			// Loads the scene one build index below the current one.
			Application.LoadLevel(Application.loadedLevel - 1);
		}
		else if(GUI.Button(m_leaderboardDeadMenuRect, string.Empty, m_leaderboardGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();

			// Submits again before opening the leaderboard so the shown list includes this score.
			AddUserScore();
			DisplayLeaderBoards();
		}
		else if(GUI.Button(m_achievementDeadMenuRect, string.Empty, m_achievementsGUIStyle))
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();

			AddUserScore();
			DisplayAchievements();
		}
		
		// Drawn last so the stamp is on top of the other dead-menu elements.
		GUI.Box(m_stampDeadMenuRect, " ", m_stampGUIStyle);
	}

	/// <summary>
	/// Opens the leaderboard for the current difficulty; does nothing when no user is logged in.
	/// </summary>
	void DisplayLeaderBoards()
	{
		if(OpenFeintController.IsUserLoggedIn())
		{
			// Starts with the Hard id, so a difficulty that is neither "Hard" nor "Normal" shows
			// the Hard board.
			int leaderboardId = m_androidLeaderBoardHardId;

			if(m_difficulty == "Hard")
				leaderboardId = m_androidLeaderBoardHardId;
			else if(m_difficulty == "Normal")
				leaderboardId = m_androidLeaderBoardNormalId;

			OpenFeintController.ViewLeaderboard(leaderboardId);
		}
	}

	void DisplayAchievements()
	{
		if(OpenFeintController.IsUserLoggedIn())
		{
			OpenFeintController.ViewAchievements();
		}
	}

	void DisplayHealthBar()
	{
		// Display health bar (front-end)
		GUI.Box(m_healthBGDRect, string.Empty, m_healthBGGUIStyle);
		// Height is the lives fraction times the full height, negated so the bar fills upward;
		// full lives give -316 at 800x480.
		m_healthPBRect.height = -((m_player.m_lives)/(m_player.m_maxLives)) * m_healthPBHeight;
		GUI.Box(m_healthPBRect, string.Empty, m_healthPBGUIStyle);
	}
	
	void DisplayEnergyBar()
	{
		// Display energy bar (front-end)
		GUI.Box(m_energyBGDRect, string.Empty, m_energyBGDGUIStyle);
		// Same upward fill for energy, using its own background and style.
		m_energyPBRect.height = -((m_player.m_energy)/(m_player.m_energyMax)) * m_energyPBHeight;
		GUI.Box(m_energyPBRect, string.Empty, m_energyPBGUIStyle);
	}

	/// <summary>
	/// Two-line score box: grouped score, then enemies killed.
	/// </summary>
	void DisplayScores()
	{
		//Display the score string
		string strScore = "Score: " + m_player.GetScore().ToString("N0") + "\n";
		strScore += "Enemies killed: " + m_player.GetEnemiesKilled();
		GUI.Box(m_scoreRect, strScore, m_scoreGUIStyle);
	}

	void DisplayCombo()
	{
		int combo = m_player.GetComboGUI();

		// A combo of 0 or 1 hides the counter; 2 and above show the number.
		if(combo > 1)
		{
			EnableGUICombo(true);
			m_comboGUIText.text = combo.ToString();
		}
		else
			EnableGUICombo(false);
	}

	void DisplayRewardTime()
	{
		// The inner bar's width is the remaining fraction from GetRewardTime01; at 0.5 and 800
		// wide it is 88.
		if(m_canDisplayRewardTimer)
		{
			// Display reward tiemr (front-end)
			m_rewardTimerPBRect.width = (m_player.GetRewardTime01()) * m_rewardTimerPBWidth;
			
			GUI.Box(m_rewardTimerBGRect, string.Empty, m_rewardTimerBGGUIStyle);
			GUI.Box(m_rewardTimerPBRect, string.Empty, m_rewardTimerGUIStyle);
		}
	}

	/// <summary>
	/// Reward button: hidden while an AOE attack is pending or a special attack runs. A click, if
	/// SlideReward allows it, shows the one notification for the held reward, hides the others,
	/// then calls UseReward.
	/// </summary>
	void DisplayRewardButton()
	{
		if(m_canDisplayRewardButton)
		{
			// Display reward button
			if(!m_player.WillAOEAttack() && !m_player.IsPerformingSpecialAttack() &&
			   GUI.Button(m_rewardButton, string.Empty, m_GUIStyleRewardButton))
			{
				// Activate the proper notification
				if(m_slideReward.CanUseReward())
				{
					// KILLEVERYONE and NONE have no case, so no notification changes, but
					// UseReward still runs.
					switch(m_player.GetReward ())
					{
					case RewardType.ENERGY:
					{
						m_energyRewardNotification.enabled = true;
						m_energyRewardNotification.Activate();
						m_pointsRewardNotification.Deactivate();
						m_healthRewardNotification.Deactivate();
						m_staffRewardNotification.Deactivate();
						m_slowmoRewardNotification.Deactivate();
						m_invincibleRewardNotification.Deactivate();
						break;
					}
					case RewardType.DOUBLEPOINTS:
					{
						m_energyRewardNotification.Deactivate();
						m_pointsRewardNotification.enabled = true;
						m_pointsRewardNotification.Activate();
						m_healthRewardNotification.Deactivate();
						m_staffRewardNotification.Deactivate();
						m_slowmoRewardNotification.Deactivate();
						m_invincibleRewardNotification.Deactivate();
						break;
					}
					case RewardType.HEALTH:
					{
						m_energyRewardNotification.Deactivate();
						m_pointsRewardNotification.Deactivate();
						m_healthRewardNotification.enabled = true;
						m_healthRewardNotification.Activate();
						m_staffRewardNotification.Deactivate();
						m_slowmoRewardNotification.Deactivate();
						m_invincibleRewardNotification.Deactivate();
						break;
					}
					case RewardType.LONGERSTAFF:
					{
						m_energyRewardNotification.Deactivate();
						m_pointsRewardNotification.Deactivate();
						m_healthRewardNotification.Deactivate();
						m_staffRewardNotification.enabled = true;
						m_staffRewardNotification.Activate();
						m_slowmoRewardNotification.Deactivate();
						m_invincibleRewardNotification.Deactivate();
						break;
					}
					case RewardType.SLOWMOTION:
					{
						m_energyRewardNotification.Deactivate();
						m_pointsRewardNotification.Deactivate();
						m_healthRewardNotification.Deactivate();
						m_staffRewardNotification.Deactivate();
						m_slowmoRewardNotification.enabled = true;
						m_slowmoRewardNotification.Activate();
						m_invincibleRewardNotification.Deactivate();
						break;
					}
					case RewardType.INVINCIBLE:
					{
						m_energyRewardNotification.Deactivate();
						m_pointsRewardNotification.Deactivate();
						m_healthRewardNotification.Deactivate();
						m_staffRewardNotification.Deactivate();
						m_slowmoRewardNotification.Deactivate();
						m_invincibleRewardNotification.enabled = true;
						m_invincibleRewardNotification.Activate();
						
						break;
					}
					}
					
					// Do the reward effect
					m_player.UseReward();
				}
			}
		}
	}

	/// <summary>
	/// Top-left pause button.
	/// </summary>
	void DisplayPauseButton()
	{
		//Pause Game
		if(GUI.Button(m_pauseRect, string.Empty, m_pauseGUIStyle))
			PauseGame();
	}
	
	/// <summary>
	/// Opens the pause menu: switches music, starts the background fade-in from 0 and forces time
	/// scale to 1 while saving the old value.
	/// </summary>
	void PauseGame()
	{
		// Refused during a special or AOE attack; the Escape latch is cleared so a later press can
		// retry.
		if(!m_player.IsPerformingSpecialAttack() && !m_player.WillAOEAttack())
		{
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayPauseButton();
			m_musicHandler.PlayDeadMenuMusic();

			// Pause Game
			m_paused = true;

			// Set the Background start to fade
			m_menuIsFading = true;
			m_menuIsFadingIn = true;
			m_menuIsFadingOut = false;

			m_menuBackground.active = true;
			m_fadeTimer = 0;
			DeactivateNotifications();

			// Saved here and restored at the end of the fade-out, so a slow-motion reward
			// continues after resuming.
			m_previousTimeScale = Time.timeScale;
			Time.timeScale = 1f;
		}
		else
			m_requestedEscape = false;
	}

	/// <summary>
	/// Pause menu body. Resume and restart only start raccoon animations and set flags, and
	/// CheckForRestart completes them; home loads the previous scene, and the two toggles flip and
	/// store the sound and music settings.
	/// </summary>
	void DisplayInGameMenu()
	{
		// Clearing the latch here lets Escape work again once the menu is showing.
		m_requestedEscape = false;

		// Display top and bottom banners
		GUI.Box(m_menuBannerTop, string.Empty, m_pauseMenuBannerTopGUIStyle);
		GUI.Box(m_menuBannerBottom, string.Empty, m_pauseMenuBannerBottomGUIStyle);

		// Resume
		if(GUI.Button(m_menuResume, string.Empty, m_pauseMenuResumeGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			m_musicHandler.PlayInGameMusic();
			// Resume game
			m_raccoon.Attack();

			// Marks a fade-out, but DisplayFading waits for m_isResuming to clear after the
			// raccoon is idle.
			m_menuIsFadingOut = true;
			m_menuIsFadingIn = false;
			m_isResuming = true;
			m_fadeTimer = 0;
		}
		// Restart
		if(GUI.Button(m_menuRestart, string.Empty, m_pauseMenuRestartGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// When dead the scene reloads at once with no raccoon animation.
			if(m_playerIsDead)
				Application.LoadLevel(Application.loadedLevel);
			else
			{
				// Restart game
				m_raccoon.RangedAttack();
				
				// The reload happens in CheckForRestart after the raccoon's ranged attack ends.
				m_restarting = true;
			}
		}
		// Menu
		if(GUI.Button(m_menuMenu, string.Empty, m_pauseMenuHomeGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// Open main menu
			m_displayLoading = true;
			// m_displayLoading keeps the loading texture drawn on later calls, until the new scene
			// replaces this one.
			Application.LoadLevel(Application.loadedLevel - 1);
		}
		// The click sound plays before the toggle, so switching sounds off still clicks and
		// switching on does not.
		if(GUI.Button(m_menuSoundsRect, string.Empty, m_pauseMenuSoundsGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// Texture and stored value flip together so the icon always matches the setting.
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
			{
				m_pauseMenuSoundsGUIStyle.normal.background = m_soundsOffTexture;
				EncryptedPlayerPrefs.SetString("Sounds", "off");
			}
			else
			{
				m_pauseMenuSoundsGUIStyle.normal.background = m_soundsOnTexture;
				EncryptedPlayerPrefs.SetString("Sounds", "on");
			}
		}
		// Music
		if(GUI.Button(m_menuMusicRect, string.Empty, m_pauseMenuMusicGUIStyle))
		{
			// Play the button sound
			if(EncryptedPlayerPrefs.GetString("Sounds") == "on")
				m_GUISoundsHandler.PlayButtonSound();
			
			// Music also starts or stops at once through MusicHandler, unlike sounds, which are
			// checked each time one is played.
			if(EncryptedPlayerPrefs.GetString("Music") == "on")
			{
				m_pauseMenuMusicGUIStyle.normal.background = m_musicOffTexture;
				EncryptedPlayerPrefs.SetString("Music", "off");
				m_musicHandler.EnableMusic(false);
			}
			else
			{
				m_pauseMenuMusicGUIStyle.normal.background = m_musicOnTexture;
				EncryptedPlayerPrefs.SetString("Music", "on");
				m_musicHandler.EnableMusic(true);
			}
		}
		
		// Shows the loading texture in the bottom-right corner after the home button is pressed.
		if(m_displayLoading)
		{
			m_menuGUIStyle.normal.background = m_loadingTexture;
			m_menuGUIStyle.hover.background = m_loadingTexture;
			m_menuGUIStyle.active.background = m_loadingTexture;
			
			GUI.Box(m_menuDeadMenuRect, string.Empty, m_menuGUIStyle);
		}
	}
	
	/// <summary>
	/// Shows or hides the combo background and counter together.
	/// </summary>
	void EnableGUICombo(bool enabled)
	{
		// The GUIText's own enabled state is the current state, so nothing is written when it
		// already matches.
		if(m_comboGUIText.enabled != enabled)
		{
			m_comboBackgroundTexture.enabled = enabled;
			m_comboGUIText.enabled = enabled;
		}
	}

	/// <summary>
	/// Escape leaves to the previous scene from the pause or dead menu, and pauses during play
	/// unless an ad shows.
	/// </summary>
	void EscapePressed()
	{
		// GetKeyDown is true for one frame only, and the latch stops a second OnGUI call in that
		// frame from acting again.
		if(Input.GetKeyDown(KeyCode.Escape) && !m_requestedEscape)
		{
			Debug.Log("Escape pressed");

			// m_paused is true in the dead menu too, so both menus leave to the previous scene.
			if(m_playerIsDead || m_paused)
			{
				Debug.Log("load level");
				m_requestedEscape = true;
				Application.LoadLevel(Application.loadedLevel - 1);
			}
			else
			{
				if(!m_isDisplayingAds)
				{
					Debug.Log("pause game");
					m_requestedEscape = true;
					PauseGame();
				}
			}
		}
	}

	/// <summary>
	/// Hides every notification texture, including the player's achievement notification, whenever
	/// the game is not in plain play; it runs on every OnGUI call.
	/// </summary>
	void DeactivateNotifications()
	{
		// An AOE attack about to start counts too, so its animation is not covered.
		if(m_playerIsDead || m_isDisplayingAds || m_paused || m_playerWillAOEAttack)
		{
			// Disable reward notifications
			m_energyRewardNotification.DeactivateGUITexture();
			m_pointsRewardNotification.DeactivateGUITexture();
			m_healthRewardNotification.DeactivateGUITexture();
			m_staffRewardNotification.DeactivateGUITexture();
			m_slowmoRewardNotification.DeactivateGUITexture();
			m_invincibleRewardNotification.DeactivateGUITexture();
			m_circleRoundNotification.DeactivateGUITexture();
			m_rewardUpNotification.DeactivateGUITexture();
			m_fightNotification.DeactivateGUITexture();
			m_comboSpreeNotification.DeactivateGUITexture();

			m_player.DeactivateAchievementNotification();
		}
	}

	void AddUserScore()
	{
		// Achievements are set before the login check, so they update even when offline.
		m_player.SetAchievements();

		if(OpenFeintController.IsUserLoggedIn())
		{  
			// Chooses the id the same way as DisplayLeaderBoards.
			int leaderboardId = m_androidLeaderBoardHardId;

			if(m_difficulty == "Hard")
				leaderboardId = m_androidLeaderBoardHardId;
			else if(m_difficulty == "Normal")
				leaderboardId = m_androidLeaderBoardNormalId;

			// The float score is cast to long, dropping any fraction.
			long newScore = (long)m_player.GetScore();

			// A score is reported only when none could be loaded or the new one is strictly
			// higher; an equal score is not sent.
			OpenFeintController.Score oldOFScore = OpenFeintController.GetUserScore(leaderboardId);

			// Check old score to determine if we send up a new one
			if( oldOFScore.m_isSuccessfullyLoaded)
			{
				// A previous score exists so we test if we should update it
				if(newScore > oldOFScore.m_score)
				{
					OpenFeintController.ReportScore(leaderboardId, newScore);
				}

				// No need to test if new score is SMALLER than old, no need to overwrite it.
			}
			else 
			{
				// Old score not existing so we have to add a new one
				OpenFeintController.ReportScore(leaderboardId, newScore);
			}
		}
	}

	//*********************************
	
	// Functions called within other Scripts
	
	// 
	//	In Game Functions
	//

	// Used By SlideReward
	public Vector2 GetRewardNormalSize()
	{
		return m_rewardNormalSize;
	}

	// Used By SlideReward
	public Vector2 GetRewardExtraSize()
	{
		return m_rewardExtraSize;
	}

	// Used By SlideReward
	public Vector2 GetRewardCurrentSize()
	{
		// Current size, which differs from the normal size while SlideReward's scaling is applied.
		return new Vector2(m_rewardButton.width, m_rewardButton.height);
	}

	// Used By StampHandler
	public string GetDifficulty()
	{
		return m_difficulty;
	}

	// Used By PopUpRewardTimer
	public float GetRewardTimerBGHeight()
	{
		return m_rewardTimerBGHeight;
	}

	// Used By PopUpRewardTimer
	public float GetRewardTimerPBHeight()
	{
		return m_rewardTimerPBHeight;
	}

	// Used By PopUpRewardTimer
	public float GetRewardTimerBGYPos()
	{
		return m_rewardTimerBGYPos;
	}

	// Used By PopUpRewardTimer
	public float GetRewardTimerPBYPos()
	{
		return m_rewardTimerPBYPos;
	}

	// Used By PopUpRewardTimer
	public void SetRewardTimerBGRectYPos(float ypos)
	{
		m_rewardTimerBGRect.y = ypos;
	}

	// Used By PopUpRewardTimer
	public void SetRewardTimerPBRectYPos(float ypos)
	{
		m_rewardTimerPBRect.y = ypos;
	}

	//
	//	Dead Menu Functions
	//

	// Used By StampHandler
	public Vector2 GetStampNormalSize()
	{
		return m_stampNormalSize;
	}

	// Used By StampHandler
	public Vector2 GetStampCurrentSize()
	{
		return new Vector2(m_stampDeadMenuRect.width, m_stampDeadMenuRect.height);
	}

	//
	// Global Function
	//

	// Used to know if user is interacting with the GUI or not when touching the screen (Used By MouseAndKeyboardControls, DirectionalTouchControl)
	public bool TouchedAButton(Vector3 touchPos)
	{
		// Touch input has its origin at the bottom-left and GUI rects at the top-left, so the
		// top-left pause button is y > height - button height. The bottom-right reward button is
		// tested with y < its height, only while a reward is held.
		return (touchPos.x < m_pauseButtonWidth && touchPos.y > m_height - m_pauseButtonHeight) || 
				((m_player.GetReward() != RewardType.NONE) && 
		       (touchPos.x > m_width - m_rewardButtonWidth && touchPos.y < m_rewardButtonHeight));
	}

	//
	//	Setters
	//

	// Used By Player
	public void SetMainCameraActive(bool v)
	{
		// The HUD is drawn only while this is true.
		m_mainCameraIsActive = v;
	}

	// Used By Player
	public void SetPlayerWillAOEAttack(bool v)
	{
		// Only the true case starts the AOE animation; false just clears the flag.
		m_playerWillAOEAttack = v;

		if(m_playerWillAOEAttack)
		{
			m_aoeAttackHandler.enabled = true;
			m_aoeAttackHandler.FadeIn();

		}
	}

	// Used By Player
	public void ActivateKillingSpreeTexture()
	{
		m_killingSpreeHandler.enabled = true;
		m_killingSpreeHandler.Activate();
	}

	// Used By Player
	public void SetPlayerIsDead(bool v)
	{
		// Starts the death sequence on the next OnGUI call through DisplayAfterDeath and
		// DisplayFadingAfterDeath.
		m_playerIsDead = v;
	}

	//
	//	Getters
	//

	// Used by LifeUpController
	public bool IsPaused()
	{
		// Used by lifeup and LifeupController to know wether the game is paused or not
		return (m_paused || m_isDisplayingAds);
	}

	// Used By AdController
	public void SetAdDisplaying(bool v)
	{
		// The combo counter is hidden at once, since DisplayCombo, which would hide it, is skipped
		// while an ad shows.
		m_isDisplayingAds = v;
		EnableGUICombo(false);
	}

	// Used By SlideReward
	public void SetRewardSize(Vector2 s)
	{
		// Resize keeps the centre fixed; see ScaleButton.
		ScaleButton("reward", s);
	}

	// Used By StampHandler
	public void SetStampSize(Vector2 s)
	{
		ScaleButton("stamp", s);
	}

	// Called By Rock, Metal_Fist, etc.
	public void ScaleComboBackground()
	{
		// Each helper is enabled before its animation starts.
		m_scaleComboHolder.enabled = true;
		m_scaleComboHolder.ScaleBackground();
	}

	// Called in player
	public void ScaleRewardBackground()
	{
		m_scaleReward.enabled = true;
		m_scaleReward.ScaleRewardBackground();
	}

	public void PopUpRewardTimer()
	{
		m_popUpRewardTimer.enabled = true;
		m_popUpRewardTimer.PopRewardTimer();
	}

	// Used by PopUpRewardTimer
	public bool RewardTimerActive()
	{
		// True when no reward time is left.
		return (m_player.GetRewardTime() <= 0);
	}

	// Used By PopUpReward
	public void CanDisplayRewardTimer(bool v)
	{
		m_canDisplayRewardTimer = v;
	}

	// Used By ScaleReward
	public void SetRewardButtonRectXPos(float xpos)
	{
		// ScaleReward sets x directly, without keeping the centre as ScaleButton does.
		m_rewardButton.x = xpos;
	}

	// Used By ScaleReward
	public bool HasNoReward()
	{
		return m_player.GetReward() == RewardType.NONE;
	}

	public void SlideRewardIn()
	{
		m_slideReward.enabled = true;
		m_slideReward.SlideRewardIn();
	}

	public void SlideRewardOut()
	{
		m_slideReward.SlideRewardOut();
	}

	public float GetRewardButtonXPosFrom()
	{
		// The x where the button is fully off the right edge, which is the screen width, since
		// m_rewardXpos is width minus button width.
		return (m_rewardXpos + m_rewardButtonWidth);
	}

	public float GetRewardButtonXPosTo()
	{
		return m_rewardXpos;
	}

	public void CanDisplayRewardButton(bool v)
	{
		m_canDisplayRewardButton = v;
	}

	//
	//	Notification Functions
	//

	//Function used to activate new reward notification
	public void SlideRewardUpNotification()
	{
		m_rewardUpNotification.enabled = true;
		m_rewardUpNotification.Activate();
	}

	//Used by WaveHandler
	public void ActivateCircleRoundNotification()
	{
		m_circleRoundNotification.enabled = true;
		m_circleRoundNotification.Activate();
	}

	public void ActivateFightNotification()
	{
		m_fightNotification.enabled = true;
		m_fightNotification.Activate();

		// The fight notification also tells ControlManager the game has started.
		m_controlManager.SetGameStarted(true);
	}

	public void ActivateNewHighScoreNotification()
	{
		m_newHighScoreNotification.enabled = true;
		m_newHighScoreNotification.Activate();
	}

	public void ActivateComboSpreeNotification(int textureIndex)
	{
		m_comboSpreeNotification.enabled = true;
		// Texture and sound come from the same index, so both arrays must be at least that long.
		m_comboSpreeNotification.ChangeTexture(m_comboSpreeTextures[textureIndex]);
		m_comboSpreeNotification.ChangeAudioClip(m_comboSpreeSounds[textureIndex]);
		m_comboSpreeNotification.Activate();
	}

	// Used by Player
	public void SetRewardTexture(RewardType reward, int rank, bool pressed = false)
	{
		// Rank 1 maps to index 0; pressed variants are three slots further on, so rank 2 pressed
		// reads index 4.
		int index = rank - 1;

		if(pressed)
		{
			index += 3;
		}

		// NONE has no case and keeps the previous texture, which is still assigned to the button
		// style below.
		switch(reward)
		{
		case RewardType.ENERGY:
			m_rewardTexture = m_energyRewardsTextures[index];
			break;
		case RewardType.DOUBLEPOINTS:
			m_rewardTexture = m_pointRewardsTextures[index];
			break;
		case RewardType.HEALTH:
			m_rewardTexture = m_healthRewardsTextures[index];
			break;
		case RewardType.LONGERSTAFF:
			m_rewardTexture = m_longstaffRewardsTextures[index];
			break;
		case RewardType.SLOWMOTION:
			m_rewardTexture = m_slowmotionRewardsTextures[index];
			break;
		case RewardType.INVINCIBLE:
			m_rewardTexture = m_invincibleRewardsTextures[index];
			break;
		case RewardType.KILLEVERYONE:
			m_rewardTexture = m_killeveryoneRewardsTextures[index];
			break;
		}
		
		m_GUIStyleRewardButton.normal.background = m_rewardTexture;
	}

	/// <summary>
	/// Resizes the reward button or stamp around its stored centre; unknown names do nothing. For
	/// example, reward 160x80 centred at (720, 440) scaled to 208x104 gives x = 720-104 = 616 and y
	/// = 440-52 = 388.
	/// </summary>
	private void ScaleButton(string buttonName, Vector2 size)
	{
		switch(buttonName)
		{
		case "reward":
			m_rewardButton.width = size.x;
			m_rewardButton.height = size.y;
			m_rewardButton.x = m_rewardPosition.x - (m_rewardButton.width)/2;
			m_rewardButton.y = m_rewardPosition.y - (m_rewardButton.height)/2;
			break;
		case "stamp":
			m_stampDeadMenuRect.width = size.x;
			m_stampDeadMenuRect.height = size.y;
			m_stampDeadMenuRect.x = m_stampPosition.x - (m_stampDeadMenuRect.width)/2;
			m_stampDeadMenuRect.y = m_stampPosition.y - (m_stampDeadMenuRect.height)/2;
			break;
		}
	}
}
