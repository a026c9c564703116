/*
 * Builds the game's three levels in code: Build picks the splash, menu or fight scene by number,
 * and each scene method creates GameObjects, adds components and then wires the components' fields
 * to one another directly. Shared pieces such as music, the voice audio prefab, particle bursts,
 * menu items, notifications, enemies and energy balls come from builder methods that return the
 * configured component or object. The helpers at the end create positioned objects, named clips
 * and texture arrays, silent audio sources, one-texture styles, trigger boxes and waypoint paths.
 * Art and sound are made by name, and the numbered helpers append 1, 2, 3… to a base name. The
 * class keeps no fields, so each level is built only from its own locals.
 */
using UnityEngine;

// Levels 0, 1 and 2 built in code as their scenes would hold them, with named placeholder art and sound
public static class Levels
{
	/// <summary>
	/// Any level other than 0, 1 or 2 builds nothing, but the execution-order entry below is still
	/// written on every call.
	/// </summary>
	public static void Build(int level)
	{
		// As the project's script execution order: sounds switch to their second clip before their owners look at them
		Host.ExecutionOrder[typeof(OSAudioSource)] = -1;
		if (level == 0)
		{
			Splash();
		}
		else if (level == 1)
		{
			Menu();
		}
		else if (level == 2)
		{
			Fight();
		}
	}

	// Level 0: the splash screen

	private static void Splash()
	{
		// The MainCamera tag is what Unity's Camera.main looks up, so the splash camera is the one
		// other code reaches through it.
		GameObject camera = Obj("SplashCamera", null, new Vector3(0.0f, 1.0f, -10.0f));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		// The two logo textures are created by name and handed straight to the splash component,
		// which holds the only references to them.
		SplashScreen splash = Obj("SplashScreen", null, Vector3.zero).AddComponent<SplashScreen>();
		splash.m_zalritraLogo = new Texture2D("zalritraLogo");
		splash.m_dojoMadnessLogo = new Texture2D("dojoMadnessLogo");

		// The purchase object is tagged so scripts can find it by tag. It is created bare, with no
		// fields set on the InAppPurchase component.
		GameObject purchase = Obj("InAppPurchase", null, Vector3.zero);
		purchase.tag = "InAppPurchase";
		purchase.AddComponent<InAppPurchase>();
	}

	// Level 1: the menu

	private static void Menu()
	{
		// Music and sounds
		MusicHandler musicHandler = Music(false);

		// The button sound handler owns two clips but gets an AudioSource with no clip and no
		// loop, so which clip plays is left to the handler at run time.
		GameObject buttons = Obj("ButtonSoundsHandler", null, Vector3.zero);
		ButtonSoundsHandler buttonSounds = buttons.AddComponent<ButtonSoundsHandler>();
		buttonSounds.m_backButtonSound = Sound("backButton", 0.3f);
		buttonSounds.m_defaultButtonSound = Sound("button", 0.3f);
		Source(buttons, null, false);

		// Both ambient sources loop, but Source turns playOnAwake off, so they stay silent until a
		// script starts them. Birds sit high and behind the dojo, water at the fountain's spot.
		GameObject birds = Obj("AmbientBirds", null, new Vector3(0.0f, 8.0f, 12.0f));
		birds.AddComponent<SoundHandler>();
		Source(birds, Sound("ambientBirds", 20.0f), true);
		GameObject fountain = Obj("AmbientWater", null, new Vector3(0.0f, 0.0f, 15.0f));
		fountain.AddComponent<SoundHandler>();
		Source(fountain, Sound("ambientWater", 12.0f), true);

		// The water plane sits just below ground at the same x and z as the fountain sound, (0,
		// 15) on the floor plane.
		GameObject water = Obj("Water", null, new Vector3(0.0f, -0.5f, 15.0f));
		water.AddComponent<Renderer>().material = new Material("water");
		water.AddComponent<WaterOffset>();

		// One voice prefab is built per level and shared by every component that needs a spare
		// audio source, here the menu raccoon's control manager.
		OSAudioSource voice = AudioPrefab();

		// Camera targets and paths around the dojo
		GameObject points = Obj("MenuCameraPoints", null, Vector3.zero);
		// MenuCameraPoints sits at the origin, so local positions of its children equal world
		// positions; RaccoonLookAt ends up at (0, 2, 0).
		Transform raccoonTarget = Obj("RaccoonLookAt", points, new Vector3(0.0f, 2.0f, 0.0f)).transform;

		GameObject cameraObject = Obj("MenuCamera", null, new Vector3(0.0f, 6.0f, -10.0f));
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		// The camera is aimed at the raccoon before its manager is added, so the first frame
		// already faces the target the manager later returns to.
		cameraObject.transform.LookAt(raccoonTarget);
		MenuCameraManager cameraManager = cameraObject.AddComponent<MenuCameraManager>();
		cameraManager.m_raccoonTransformToLookAt = raccoonTarget;
		cameraManager.m_lookAtIdlingEaseType = iTween.EaseType.easeOutSine;
		cameraManager.m_timeToLookAfterIdling = 0.8f;
		// Path names the points IdlingPoint1 to IdlingPoint5. The last point, (0, 6, -10), is the
		// camera's start position, so a full idling loop ends where it began.
		cameraManager.m_idlingPath = Path(points, "IdlingPoint", new Vector3(8.0f, 7.0f, -8.0f), new Vector3(10.0f, 8.0f, 6.0f), new Vector3(-10.0f, 8.0f, 6.0f), new Vector3(-8.0f, 7.0f, -8.0f), new Vector3(0.0f, 6.0f, -10.0f));
		cameraManager.m_idlingMoveSpeed = 6.0f;
		// The exit path also ends on the camera's start position, so leaving idling brings the
		// camera back to its resting spot.
		cameraManager.m_exitIdlingPath = Path(points, "ExitIdlingPoint", new Vector3(-4.0f, 6.0f, -9.0f), new Vector3(0.0f, 6.0f, -10.0f));
		cameraManager.m_exitIdlingTime = 1.5f;
		// The credits path drops the camera from (3, 5, -6) to (3, 3, 0), beside the raccoon,
		// before it turns to the credits target.
		cameraManager.m_creditsPath = Path(points, "CreditsPoint", new Vector3(3.0f, 5.0f, -6.0f), new Vector3(3.0f, 3.0f, 0.0f));
		cameraManager.m_creditsMoveTime = 1.5f;
		// CreditsLookAt at (10, 3, 0) is the same spot as the CreditsText object built further
		// down, so the turn lands on the credits text.
		cameraManager.m_creditsLookAt = Obj("CreditsLookAt", points, new Vector3(10.0f, 3.0f, 0.0f)).transform;
		cameraManager.m_creditsTimeToLookAtTarget = 0.5f;
		cameraManager.m_creditsTimeToLookAtRaccoon = 0.5f;
		cameraManager.m_tutorialPath = Path(points, "TutorialPoint", new Vector3(4.0f, 6.0f, -8.0f), new Vector3(0.0f, 4.0f, -6.0f));
		cameraManager.m_tutorialMoveTime = 1.5f;
		cameraManager.m_tutorialLookAt = Obj("TutorialLookAt", points, new Vector3(0.0f, 3.0f, -14.0f)).transform;
		cameraManager.m_tutorialTimeToLookAtTarget = 0.5f;
		cameraManager.m_tutorialTimeToLookAtRaccoon = 0.5f;
		cameraManager.m_survivorPath = Path(points, "SurvivorPoint", new Vector3(0.0f, 7.0f, -7.0f));
		cameraManager.m_survivorMoveTime = 1.0f;
		cameraManager.m_survivorLookAt = Obj("SurvivorLookAt", points, new Vector3(0.0f, 1.0f, 2.0f)).transform;
		cameraManager.m_survivorTimeToLookAtTarget = 0.5f;
		cameraManager.m_survivorTimeToLookAtRaccoon = 0.5f;
		// The options path and look target mirror the credits ones across x: (-3, …) instead of
		// (3, …), and (-10, 3, 0) instead of (10, 3, 0).
		cameraManager.m_optionsPath = Path(points, "OptionsPoint", new Vector3(-3.0f, 5.0f, -6.0f), new Vector3(-3.0f, 3.0f, 0.0f));
		cameraManager.m_optionsMoveTime = 1.5f;
		cameraManager.m_optionsLookAt = Obj("OptionsLookAt", points, new Vector3(-10.0f, 3.0f, 0.0f)).transform;
		cameraManager.m_optionsTimeToLookAtTarget = 0.5f;
		cameraManager.m_optionsTimeToLookAtRaccoon = 0.5f;
		// The dojo path has two points and, unlike the other moves, no time to look back at the
		// raccoon is set.
		cameraManager.m_dojoPath = Path(points, "DojoPoint", new Vector3(0.0f, 6.0f, -4.0f), new Vector3(0.0f, 4.0f, 8.0f));
		cameraManager.m_dojoMoveTime = 2.0f;
		cameraManager.m_dojoLookAt = Obj("DojoLookAt", points, new Vector3(0.0f, 2.0f, 20.0f)).transform;
		cameraManager.m_dojoTimeToLookAtTarget = 0.5f;
		// Each Style call wraps one texture of the given name as the normal background, so every
		// button here is a single image with no hover or pressed state.
		cameraManager.m_tapToStartGUIStyle = Style("tapToStart");
		cameraManager.m_backButtonGUIStyle = Style("back");
		cameraManager.m_restorePurchaseGUIStyle = Style("restorePurchase");
		cameraManager.m_removeAdsGUIStyle = Style("removeAds");
		cameraManager.m_confirmationGUIStyle = Style("confirmation");
		cameraManager.m_confirmationYesGUIStyle = Style("confirmationYes");
		cameraManager.m_confirmationNoGUIStyle = Style("confirmationNo");
		cameraManager.m_dashboardGUIStyle = Style("dashboard");
		cameraManager.m_resetAchievementGUIStyle = Style("resetAchievements");
		cameraManager.m_openLeaderboardGUIStyle = Style("leaderboard");
		cameraManager.m_openAchievementsGUIStyle = Style("achievements");
		// The music and sounds styles start on the "on" images; the on and off textures are given
		// separately below so the manager can swap them.
		cameraManager.m_musicGUIStyle = Style("musicOn");
		cameraManager.m_soundsGUIStyle = Style("soundsOn");
		cameraManager.m_removedAdsGUIStyle = Style("adsRemoved");
		cameraManager.m_purchaseProgressGUIStyle = Style("purchaseInProgress");
		cameraManager.m_loadingGUIStyle = Style("loading");
		// These textures share names with the two styles above, but each Texture2D is a separate
		// object.
		cameraManager.m_musicOnTexture = new Texture2D("musicOn");
		cameraManager.m_musicOffTexture = new Texture2D("musicOff");
		cameraManager.m_soundsOnTexture = new Texture2D("soundsOn");
		cameraManager.m_soundsOffTexture = new Texture2D("soundsOff");
		cameraManager.m_fadeTexture = new Texture2D("fade");
		cameraManager.m_musicHandler = musicHandler;

		// The menu raccoon and its staff
		GameObject raccoon = Obj("MenuRaccoon", null, Vector3.zero);
		// The raccoon's Animation must hold SingleAttack1, because the staff's Swing below names
		// that clip.
		Animation raccoonAnimation = raccoon.AddComponent<Animation>();
		raccoonAnimation.AddClip("Idle1", 2.0f, true);
		raccoonAnimation.AddClip("Idle2", 2.0f, true);
		raccoonAnimation.AddClip("SingleAttack1", 1.0f, false);
		PlayerMenu playerMenu = raccoon.AddComponent<PlayerMenu>();
		AnimateMenuPlayer animateMenu = raccoon.AddComponent<AnimateMenuPlayer>();
		ControlManagerMenu controlMenu = raccoon.AddComponent<ControlManagerMenu>();
		// The three raccoon components point at each other, so all are added before any field is
		// set. PlayerMenu and AnimateMenuPlayer reference each other both ways.
		playerMenu.m_animation = animateMenu;
		animateMenu.m_player = playerMenu;
		animateMenu.m_cameraManager = cameraManager;
		controlMenu.m_player = playerMenu;
		controlMenu.m_animation = animateMenu;
		controlMenu.m_cameraManager = cameraManager;
		controlMenu.m_audioSourcePrefab = voice;
		// Sounds builds attackVoice1, attackVoice2 and attackVoice3, each with length 0.6.
		controlMenu.m_attackVoices = Sounds("attackVoice", 3, 0.6f);

		// The staff is a child of the raccoon, one unit above its feet, turned -90 degrees about
		// y.
		GameObject menuStaff = Obj("MenuStaff", raccoon, new Vector3(0.0f, 1.0f, 0.0f));
		menuStaff.tag = "PlayerStaff";
		menuStaff.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
		// The staff's trigger box reaches from x = 0 to x = 3 in the staff's own space and starts
		// disabled.
		Box(menuStaff, new Vector3(1.5f, 0.0f, 0.0f), new Vector3(3.0f, 1.0f, 1.0f)).enabled = false;
		Swing menuSwing = menuStaff.AddComponent<Swing>();
		menuSwing.m_animation = raccoonAnimation;
		// Every name in m_clips must match a clip added to raccoonAnimation above; here it is the
		// one attack clip.
		menuSwing.m_clips = new string[] { "SingleAttack1" };

		// Menu items, one per attack direction
		GameObject access = Obj("MenuAccess", null, new Vector3(0.0f, -6.0f, 0.0f));
		// MenuAccess starts at (0, -6, 0), the same place as its down position, so the menu items
		// begin lowered and are raised to the origin.
		MenuAccess menuAccess = access.AddComponent<MenuAccess>();
		menuAccess.m_upPosition = Obj("MenuAccessUp", points, Vector3.zero).transform;
		menuAccess.m_downPosition = Obj("MenuAccessDown", points, new Vector3(0.0f, -6.0f, 0.0f)).transform;
		menuAccess.m_easeType = iTween.EaseType.easeOutQuad;

		// Item builds each entry with a trigger box, a silent source with a clip named after it
		// (Fight gives fightHit) and a text label as its first child. The four entries sit 2.5
		// units from the centre: Fight on +z, Credits on +x, Options on -x, Tutorial on -z.
		GameObject fight = Item("Fight", access, new Vector3(0.0f, 1.0f, 2.5f));
		// Only the Fight item gets its own Animation, with a single clip named hit.
		fight.AddComponent<Animation>().AddClip("hit", 0.5f, false);
		RaiseSurviveModes raise = fight.AddComponent<RaiseSurviveModes>();
		GameObject credits = Item("Credits", access, new Vector3(2.5f, 1.0f, 0.0f));
		credits.AddComponent<TriggerCredits>().m_cameraManager = cameraManager;
		GameObject options = Item("Options", access, new Vector3(-2.5f, 1.0f, 0.0f));
		options.AddComponent<TriggerOptions>().m_cameraManager = cameraManager;
		GameObject tutorial = Item("Tutorial", access, new Vector3(0.0f, 1.0f, -2.5f));
		tutorial.AddComponent<TriggerTutorial>().m_cameraManager = cameraManager;

		// Survive modes
		GameObject modes = Obj("SurviveModes", null, new Vector3(0.0f, -6.0f, 0.0f));
		// The survive modes also start at y = -6, their down position, and the two difficulty
		// items sit left and right ahead of the raccoon.
		GameObject normal = Item("Normal", modes, new Vector3(-2.0f, 1.0f, 2.0f));
		LoadSurvivor loadNormal = normal.AddComponent<LoadSurvivor>();
		loadNormal.m_cameraManager = cameraManager;
		loadNormal.m_difficulty = SurviveDifficulty.NORMAL;
		GameObject hard = Item("Hard", modes, new Vector3(2.0f, 1.0f, 2.0f));
		LoadSurvivor loadHard = hard.AddComponent<LoadSurvivor>();
		loadHard.m_cameraManager = cameraManager;
		loadHard.m_difficulty = SurviveDifficulty.HARD;
		raise.m_surviveModes = modes;
		// GetChild(0) works because Item creates the label as the item's first and only child;
		// adding a child in Item before the label would hand the wrong object to these three
		// fields.
		raise.m_label = fight.transform.GetChild(0).GetComponent<TextMesh>();
		raise.m_labelNormal = normal.transform.GetChild(0).gameObject;
		raise.m_labelHard = hard.transform.GetChild(0).gameObject;
		raise.m_surviveModesDownPosition = Obj("SurviveModesDown", points, new Vector3(0.0f, -6.0f, 0.0f)).transform;
		raise.m_surviveModesUpPosition = Obj("SurviveModesUp", points, Vector3.zero).transform;
		raise.m_easeType = iTween.EaseType.easeOutQuad;
		raise.m_cameraManager = cameraManager;

		// Credits text and the tutorial
		GameObject creditsText = Obj("CreditsText", null, new Vector3(10.0f, 3.0f, 0.0f));
		// The credits text sits at the credits look target, and its mesh is handed to the camera
		// manager, which fills in the text.
		cameraManager.m_creditsTextMesh = creditsText.AddComponent<TextMesh>();
		creditsText.AddComponent<Renderer>().material = new Material("creditsFont");

		// The menu passes false to Tutorial; the fight level passes true for its own slider.
		TutorialSlider slider = Tutorial(false);
		slider.m_cameraManager = cameraManager;
		slider.m_buttonSoundHandler = buttonSounds;

		// These three links are set last, once the modes, the menu access and the slider all
		// exist.
		cameraManager.m_surviveModes = raise;
		cameraManager.m_menuAccess = menuAccess;
		cameraManager.m_tutorialSlider = slider;
	}

	// Level 2: the fight

	private static void Fight()
	{
		// Music and sounds
		MusicHandler musicHandler = Music(true);

		// The GUI sounds handler mirrors the menu's button handler: two clips and a clipless,
		// non-looping source.
		GameObject guiSounds = Obj("GUISoundsHandler", null, Vector3.zero);
		GUISoundsHandler guiSoundsHandler = guiSounds.AddComponent<GUISoundsHandler>();
		guiSoundsHandler.m_pauseButtonSound = Sound("pauseButton", 0.3f);
		guiSoundsHandler.m_defaultButtonSound = Sound("button", 0.3f);
		Source(guiSounds, null, false);

		Obj("GarbageCollectorManager", null, Vector3.zero).AddComponent<GarbageCollectorManager>();

		// The fight's voice prefab is shared by the staff, the player, the control manager, the
		// GUI, the energy balls and every enemy.
		OSAudioSource voice = AudioPrefab();

		// Cameras, their manager first
		GameObject points = Obj("CameraPoints", null, Vector3.zero);
		// The camera manager is created first so both camera controllers can be given it as soon
		// as they exist.
		CameraManager cameraManager = Obj("CameraManager", null, Vector3.zero).AddComponent<CameraManager>();

		// The main camera starts on the first point of its move path, (0, 30, -40), and the path
		// ends at (0, 18, -22).
		GameObject mainCamera = Obj("MainCamera", null, new Vector3(0.0f, 30.0f, -40.0f));
		mainCamera.tag = "MainCamera";
		Camera mainCameraCamera = mainCamera.AddComponent<Camera>();
		CameraController mainController = mainCamera.AddComponent<CameraController>();
		mainController.m_movePath = Path(points, "MainCameraMove", new Vector3(0.0f, 30.0f, -40.0f), new Vector3(0.0f, 18.0f, -22.0f));
		mainController.m_lookPath = Path(points, "MainCameraLook", new Vector3(0.0f, 0.0f, 10.0f), new Vector3(0.0f, 1.0f, 0.0f));
		mainController.m_cameraManager = cameraManager;
		// Only the main camera controller has the fight notification attached; the AOE camera
		// leaves the field as it is.
		mainController.m_fightNotificationAttached = true;
		mainController.m_fadeTexture = new Texture2D("fade");

		GameObject aoeCamera = Obj("AOECamera", null, new Vector3(0.0f, 12.0f, -20.0f));
		Camera aoeCameraCamera = aoeCamera.AddComponent<Camera>();
		CameraController aoeController = aoeCamera.AddComponent<CameraController>();
		// The AOE path swings around the arena at a speed of 0.4 and ends on (0, 18, -22), the
		// same point as the main camera's path.
		aoeController.m_speed = 0.4f;
		aoeController.m_movePath = Path(points, "AOECameraMove", new Vector3(0.0f, 12.0f, -20.0f), new Vector3(20.0f, 10.0f, 0.0f), new Vector3(0.0f, 14.0f, 20.0f), new Vector3(0.0f, 18.0f, -22.0f));
		aoeController.m_lookPath = Path(points, "AOECameraLook", new Vector3(0.0f, 2.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f));
		aoeController.m_cameraManager = cameraManager;
		aoeController.m_fadeTexture = new Texture2D("fade");

		// The manager gets both cameras and both controllers, so it can reach whichever is active.
		cameraManager.m_cameraMain = mainCameraCamera;
		cameraManager.m_cameraAOE = aoeCameraCamera;
		cameraManager.m_cameraMainCC = mainController;
		cameraManager.m_cameraAOECC = aoeController;

		// The raccoon
		GameObject playerObject = Obj("Player", null, Vector3.zero);
		// The Player tag is set before any component is added to the raccoon.
		playerObject.tag = "Player";
		// The clip names here must cover those listed in the staff's Swing below: SingleAttack1,
		// DoubleAttack, LongRangeAttack and Attack360.
		Animation playerAnimation = playerObject.AddComponent<Animation>();
		playerAnimation.AddClip("Idle1", 2.0f, true);
		playerAnimation.AddClip("Idle2", 2.0f, true);
		playerAnimation.AddClip("Hit", 0.5f, false);
		playerAnimation.AddClip("Block", 1.5f, false);
		playerAnimation.AddClip("SingleAttack1", 1.0f, false);
		playerAnimation.AddClip("SingleAttack2", 1.0f, false);
		playerAnimation.AddClip("DoubleAttack", 1.5f, false);
		playerAnimation.AddClip("LongRangeAttack", 1.0f, false);
		playerAnimation.AddClip("AOEAttack", 5.0f, false);
		playerAnimation.AddClip("Death", 2.0f, false);
		playerAnimation.AddClip("Death2", 2.0f, false);
		playerAnimation.AddClip("Attack360", 1.5f, false);
		// The player's trigger box is centred 2.5 up with height 6, so it spans y from -0.5 to
		// 5.5.
		Box(playerObject, new Vector3(0.0f, 2.5f, 0.0f), new Vector3(2.0f, 6.0f, 2.0f));
		Player player = playerObject.AddComponent<Player>();
		AnimatePlayer animatePlayer = playerObject.AddComponent<AnimatePlayer>();
		ControlManager control = playerObject.AddComponent<ControlManager>();
		animatePlayer.m_player = player;

		// The staff
		GameObject staffObject = Obj("Staff", playerObject, new Vector3(0.0f, 1.0f, 10.0f));
		// The staff is a child of the player placed at local (0, 1, 10) and turned 90 degrees
		// about y.
		staffObject.tag = "PlayerStaff";
		staffObject.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
		// The (3, 1, 1) scale is inherited by the staff's children, so the trigger box and the
		// parts placed along x below are stretched threefold in world space.
		staffObject.transform.localScale = new Vector3(3.0f, 1.0f, 1.0f);
		// The box covers local x from 0 to 3, which the scale above makes 9 units long, and it
		// starts disabled.
		BoxCollider staffBox = Box(staffObject, new Vector3(1.5f, 0.0f, 0.0f), new Vector3(3.0f, 1.0f, 1.0f));
		staffBox.enabled = false;
		Staff staff = staffObject.AddComponent<Staff>();
		staff.m_explosionPrefab = Burst("StaffExplosion", 0.5f);
		staff.m_explosionPrefabRed = Burst("StaffExplosionRed", 0.5f);
		staff.m_player = player;
		staff.m_collider = staffBox;
		staff.m_audioSourcePrefab = voice;
		staff.m_hitSounds = Sounds("staffHit", 3, 0.4f);
		Swing staffSwing = staffObject.AddComponent<Swing>();
		staffSwing.m_animation = playerAnimation;
		// Each of these names matches a clip added to playerAnimation above.
		staffSwing.m_clips = new string[] { "SingleAttack1", "DoubleAttack", "LongRangeAttack", "Attack360" };

		player.m_animation = animatePlayer;
		player.m_controlManager = control;
		player.m_rewardNotificationEaseType = iTween.EaseType.easeOutQuad;
		// The invincible sphere sits at 2.5 up, the same height as the centre of the player's
		// trigger box.
		player.m_invincibleSphere = Obj("InvincibleSphere", playerObject, new Vector3(0.0f, 2.5f, 0.0f));
		player.m_invincibleSphere.AddComponent<Renderer>().material = new Material("invincibleSphere");
		player.m_RaccoonBlood = Burst("RaccoonBlood", 1.0f);
		// Both energy balls are built by the same builder and share the voice prefab; only their
		// names, and so their explosion names, differ.
		player.m_energyball = EnergyBall("EnergyBall", voice);
		player.m_energyballRed = EnergyBall("EnergyBallRed", voice);
		player.m_staff = staff;
		player.m_staffMesh = Obj("LongStaffMesh", staffObject, new Vector3(1.5f, 0.0f, 0.0f));
		player.m_staffMesh.AddComponent<Renderer>().material = new Material("longStaff");
		// With the staff's x scale of 3, SpikeTop at local x = 3 sits 9 world units along the
		// staff and SpikeBottom at -1 sits 3 units behind its root.
		player.m_spikeTop = Obj("SpikeTop", staffObject, new Vector3(3.0f, 0.0f, 0.0f));
		player.m_spikeTop.AddComponent<Renderer>().material = new Material("spike");
		player.m_spikeBottom = Obj("SpikeBottom", staffObject, new Vector3(-1.0f, 0.0f, 0.0f));
		player.m_spikeBottom.AddComponent<Renderer>().material = new Material("spike");
		player.m_staffTopRenderer = Obj("StaffTopTrail", staffObject, new Vector3(3.0f, 0.0f, 0.0f)).AddComponent<TrailRenderer>();
		player.m_staffBottomRenderer = Obj("StaffBottomTrail", staffObject, new Vector3(-1.0f, 0.0f, 0.0f)).AddComponent<TrailRenderer>();
		player.m_teleportRenderer = Obj("TeleportTrail", playerObject, new Vector3(0.0f, 2.0f, 0.0f)).AddComponent<TrailRenderer>();
		GameObject teleport = Obj("TeleportParticles", null, Vector3.zero);
		// The teleport particles are built unparented and the value Host.Prefab returns is what
		// the player keeps.
		teleport.AddComponent<ParticleEmitter>();
		teleport.AddComponent<AutoDestruct>().m_timer = 1.0f;
		player.m_teleportParticles = Host.Prefab(teleport);
		player.m_audioSourcePrefab = voice;
		// raccoonHit1 to raccoonHit3 are built, each with length 0.5.
		player.m_getHitSounds = Sounds("raccoonHit", 3, 0.5f);
		player.m_dizzySound = Sound("dizzy", 2.0f);
		player.m_getComboSound = Sound("getCombo", 0.5f);
		player.m_looseComboSound = Sound("looseCombo", 0.5f);

		// The achievement notification
		GameObject achievement = Obj("AchievementNotification", null, new Vector3(0.0f, -0.2f, 1.0f));
		// The achievement texture and text are children of the notification, so deactivating the
		// parent at the end hides both.
		GameObject achievementTexture = Obj("AchievementTexture", achievement, new Vector3(0.5f, 0.0f, 0.0f));
		player.m_achievementGUITexture = achievementTexture.AddComponent<GUITexture>();
		player.m_achievementGUITexture.texture = new Texture2D("achievementBanner");
		AudioSource achievementSound = Source(achievementTexture, Sound("achievement", 1.0f), false);
		// Source turns playOnAwake off; turning it back on here lets the chime start when the
		// notification is activated.
		achievementSound.playOnAwake = true;
		player.m_achievementGUIText = Obj("AchievementText", achievement, new Vector3(0.5f, 0.05f, 1.0f)).AddComponent<GUIText>();
		player.m_achievementNotification = achievement;
		// Deactivation comes last, after every child and field is set, so the notification starts
		// hidden in the level.
		achievement.SetActiveRecursively(false);

		// The control manager gets the staff as well as the player, so it can reach the staff
		// directly.
		control.m_player = player;
		control.m_animation = animatePlayer;
		control.m_cameraManager = cameraManager;
		control.m_staff = staff;
		control.m_audioSourcePrefab = voice;
		control.m_attackVoices = Sounds("attackVoice", 3, 0.6f);
		control.m_longAttackVoice = Sound("longAttackVoice", 1.0f);

		// The GUI, its handlers and notifications
		GameObject guiObject = Obj("GUIManager", null, Vector3.zero);
		// One GUIManager is shared by the player, the control manager, both camera controllers and
		// the camera manager, and it links back to the player and control manager.
		GUIManager gui = guiObject.AddComponent<GUIManager>();
		player.m_GUIManager = gui;
		control.m_GUIManager = gui;
		mainController.m_GUIManager = gui;
		aoeController.m_GUIManager = gui;
		cameraManager.m_GUIManager = gui;
		gui.m_player = player;
		gui.m_controlManager = control;
		// Tutorial(true) builds a second slider, with its own TutorialSlider object, for the fight
		// level.
		gui.m_tutorialSlider = Tutorial(true);
		gui.m_tutorialSlider.m_GUIButtonSoundHandler = guiSoundsHandler;
		gui.m_musicHandler = musicHandler;
		gui.m_audioSourcePrefab = voice;

		// GUITexture and GUIText positions are in screen-fraction units from 0 to 1, and z sets
		// draw order; the combo text at z = 2 draws over its background at z = 1.
		GameObject comboBackground = Obj("ComboBackground", null, new Vector3(0.5f, 0.8f, 1.0f));
		gui.m_comboBackgroundTexture = comboBackground.AddComponent<GUITexture>();
		gui.m_comboBackgroundTexture.texture = new Texture2D("comboBackground");
		gui.m_scaleComboHolder = comboBackground.AddComponent<ScaleComboBackground>();
		gui.m_comboGUIText = Obj("ComboText", null, new Vector3(0.5f, 0.8f, 2.0f)).AddComponent<GUIText>();
		gui.m_comboMaterial_HD = new Material("comboFontHD");
		gui.m_comboMaterial_LD = new Material("comboFontLD");

		// Each reward handler gets the GUI manager back, so the links run both ways.
		gui.m_scaleReward = Obj("ScaleReward", null, Vector3.zero).AddComponent<ScaleReward>();
		gui.m_scaleReward.m_GUIManager = gui;
		gui.m_scaleReward.m_rewardEaseType = iTween.EaseType.spring;
		gui.m_slideReward = Obj("SlideReward", null, Vector3.zero).AddComponent<SlideReward>();
		gui.m_slideReward.m_GUIManager = gui;
		gui.m_slideReward.m_soundAttached = true;
		gui.m_slideReward.m_sound = Sound("rewardIn", 0.5f);
		gui.m_slideReward.m_easeTypeIn = iTween.EaseType.easeOutQuad;
		gui.m_slideReward.m_easeTypeOut = iTween.EaseType.easeOutQuad;
		gui.m_popUpRewardTimer = Obj("PopUpRewardTimer", null, Vector3.zero).AddComponent<PopUpRewardTimer>();
		gui.m_popUpRewardTimer.m_GUIManager = gui;
		gui.m_popUpRewardTimer.m_soundAttached = true;
		gui.m_popUpRewardTimer.m_timerIn = Sound("timerIn", 0.3f);
		gui.m_popUpRewardTimer.m_timerOut = Sound("timerOut", 0.3f);
		gui.m_popUpRewardTimer.m_timerTicking = Sound("timerTicking", 1.0f);
		gui.m_popUpRewardTimer.m_easeTypeIn = iTween.EaseType.easeOutQuad;
		gui.m_popUpRewardTimer.m_easeTypeOut = iTween.EaseType.easeOutQuad;

		gui.m_aoeAttackHandler = Obj("AOEAttackHandler", null, Vector3.zero).AddComponent<AOEAttackHandler>();
		gui.m_aoeAttackHandler.m_controlManager = control;
		gui.m_aoeAttackHandler.m_GUIManager = gui;
		gui.m_aoeAttackHandler.m_easeTypeAOEAttack = iTween.EaseType.easeOutQuad;
		gui.m_aoeAttackHandler.m_aoeAttackGUITextureBanner = Obj("AOEAttackBanner", null, new Vector3(0.5f, 0.5f, 2.0f)).AddComponent<GUITexture>();
		gui.m_aoeAttackHandler.m_aoeAttackGUITextureBanner.texture = new Texture2D("aoeAttackBanner");
		gui.m_aoeAttackHandler.m_soundAttached = true;
		gui.m_aoeAttackHandler.m_sound = Sound("aoeAttack", 1.0f);

		gui.m_killingSpreeHandler = Obj("KillingSpreeHandler", null, Vector3.zero).AddComponent<KillingSpreeHandler>();
		gui.m_killingSpreeHandler.m_player = player;
		gui.m_killingSpreeHandler.m_easeTypeKillingSpree = iTween.EaseType.easeOutQuad;
		// An x of -1 places the killing-spree banner and raccoon left of the screen; the raccoon
		// at z = 3 draws over the banner at z = 2.
		gui.m_killingSpreeHandler.m_killingSpreeGUITextureBackground = Obj("KillingSpreeBanner", null, new Vector3(-1.0f, 0.5f, 2.0f)).AddComponent<GUITexture>();
		gui.m_killingSpreeHandler.m_killingSpreeGUITextureBackground.texture = new Texture2D("killingSpreeBanner");
		gui.m_killingSpreeHandler.m_killingSpreeGUITextureRaccoon = Obj("KillingSpreeRaccoon", null, new Vector3(-1.0f, 0.5f, 3.0f)).AddComponent<GUITexture>();
		gui.m_killingSpreeHandler.m_killingSpreeGUITextureRaccoon.texture = new Texture2D("killingSpreeRaccoon");
		gui.m_killingSpreeHandler.m_soundAttached = true;
		gui.m_killingSpreeHandler.m_sound = Sound("killingSpree", 1.0f);

		gui.m_stampHandler = Obj("StampHandler", null, Vector3.zero).AddComponent<StampHandler>();
		gui.m_stampHandler.m_GUIManager = gui;
		gui.m_stampHandler.m_soundAttached = true;
		gui.m_stampHandler.m_sound = Sound("stamp", 0.5f);
		gui.m_stampHandler.m_easeType = iTween.EaseType.spring;

		// The pause and dead menus' raccoon and background
		GameObject kungFu = Obj("KungFuMenuRaccoon", null, new Vector3(0.0f, 0.0f, -6.0f));
		// The pause and dead menus' raccoon has its own Animation, whose clips are a subset of the
		// player's clip names.
		Animation kungFuAnimation = kungFu.AddComponent<Animation>();
		kungFuAnimation.AddClip("Idle1", 2.0f, true);
		kungFuAnimation.AddClip("SingleAttack1", 1.0f, false);
		kungFuAnimation.AddClip("LongRangeAttack", 1.0f, false);
		kungFuAnimation.AddClip("Death2", 2.0f, false);
		gui.m_raccoon = kungFu.AddComponent<AnimateKungFuMenu>();
		gui.m_menuRaccoon = kungFu;
		gui.m_menuBackground = Obj("MenuBackground", null, new Vector3(0.0f, 10.0f, -15.0f));
		gui.m_menuBackgroundMaterial = new Material("menuBackground");
		gui.m_menuBackground.AddComponent<Renderer>().material = gui.m_menuBackgroundMaterial;

		// Each font comes as an HD and an LD pair, matching the HD and LD combo materials above.
		gui.m_HDFont = new Font("scoreFontHD");
		gui.m_LDFont = new Font("scoreFontLD");
		gui.m_comboHDFont = new Font("comboFontHD");
		gui.m_comboLDFont = new Font("comboFontLD");
		gui.m_statsHDFont = new Font("statsFontHD");
		gui.m_statsLDFont = new Font("statsFontLD");

		// Note builds a GUITexture with a texture of the same name and marks the sound attached
		// only when a clip is given.
		gui.m_fightNotification = Note("fightNotification", new Vector3(0.5f, 0.5f, 5.0f), Sound("fight", 1.0f));
		gui.m_fightNotification.m_scaleIn = true;
		gui.m_fightNotification.m_scaleOut = true;
		gui.m_fightNotification.m_128timesW = 2.0f;
		gui.m_circleRoundNotification = Note("circleRoundNotification", new Vector3(0.5f, 0.7f, 5.0f), Sound("circleRound", 1.0f));
		gui.m_circleRoundNotification.m_moveIn = true;
		// Each path starts and ends one screen-width off the note's position: the note moves in
		// from x = -0.5 to 0.5 and out to 1.5, so it enters from the left and leaves to the right.
		gui.m_circleRoundNotification.m_pathIn = new Vector3[] { new Vector3(-0.5f, 0.7f, 5.0f), new Vector3(0.5f, 0.7f, 5.0f) };
		gui.m_circleRoundNotification.m_moveOut = true;
		gui.m_circleRoundNotification.m_pathOut = new Vector3[] { new Vector3(0.5f, 0.7f, 5.0f), new Vector3(1.5f, 0.7f, 5.0f) };
		gui.m_rewardUpNotification = Note("rewardUpNotification", new Vector3(0.85f, 0.3f, 5.0f), Sound("rewardUp", 0.5f));
		gui.m_rewardUpNotification.m_fadeIn = true;
		gui.m_rewardUpNotification.m_fadeOut = true;
		// RewardNote strips Notification from the name for the clip, so energyRewardNotification
		// plays energyReward.
		gui.m_energyRewardNotification = RewardNote("energyRewardNotification");
		gui.m_pointsRewardNotification = RewardNote("pointsRewardNotification");
		gui.m_healthRewardNotification = RewardNote("healthRewardNotification");
		gui.m_staffRewardNotification = RewardNote("staffRewardNotification");
		gui.m_invincibleRewardNotification = RewardNote("invincibleRewardNotification");
		gui.m_slowmoRewardNotification = RewardNote("slowmoRewardNotification");
		gui.m_newHighScoreNotification = Note("newHighScoreNotification", new Vector3(0.5f, 0.8f, 5.0f), Sound("newHighScore", 1.0f));
		gui.m_newHighScoreNotification.m_moveIn = true;
		// The high-score note drops in from y = 1.2, above the screen, to its resting y of 0.8.
		gui.m_newHighScoreNotification.m_pathIn = new Vector3[] { new Vector3(0.5f, 1.2f, 5.0f), new Vector3(0.5f, 0.8f, 5.0f) };
		gui.m_newHighScoreNotification.m_fadeOut = true;
		gui.m_comboSpreeNotification = Note("comboSpreeNotification", new Vector3(0.5f, 0.4f, 5.0f), Sound("comboSpree", 1.0f));
		gui.m_comboSpreeNotification.m_scaleIn = true;
		gui.m_comboSpreeNotification.m_scaleOut = true;
		// With a null clip, the game-over and appreciation notes get m_soundAttached set to false.
		gui.m_deadGameOverNotification = Note("gameOverNotification", new Vector3(0.75f, 0.8f, 5.0f), null);
		gui.m_deadGameOverNotification.m_scaleIn = true;
		gui.m_deadGameOverNotification.m_128timesW = 2.0f;
		gui.m_deadAppreciationNofification = Note("appreciationNotification", new Vector3(0.75f, 0.5f, 5.0f), null);
		gui.m_deadAppreciationNofification.m_fadeIn = true;
		gui.m_deadAppreciationNofification.m_128timesW = 2.0f;
		// This note is stored on the control manager, not on the GUI manager like the others.
		control.m_needMoreMana = Note("needMoreManaNotification", new Vector3(0.5f, 0.3f, 5.0f), Sound("needMoreMana", 0.5f));
		control.m_needMoreMana.m_fadeIn = true;
		control.m_needMoreMana.m_fadeOut = true;

		gui.m_comboSpreeSounds = new AudioClip[7];
		// The loop builds comboSpree1 to comboSpree7; these names differ from the single
		// comboSpree clip given to the combo-spree note above.
		for (int i = 0; i < 7; i++)
		{
			gui.m_comboSpreeSounds[i] = Sound("comboSpree" + (i + 1), 1.0f);
		}
		// The counts set the array lengths: seven combo-spree images, three appreciation images,
		// twelve stamps and six for each reward.
		gui.m_comboSpreeTextures = Textures("comboSpree", 7);
		gui.m_appreciationTextures = Textures("appreciation", 3);
		gui.m_stampTextures = Textures("stamp", 12);
		gui.m_loadingTexture = new Texture2D("loading");
		gui.m_energyRewardsTextures = Textures("energyReward", 6);
		gui.m_pointRewardsTextures = Textures("pointsReward", 6);
		gui.m_healthRewardsTextures = Textures("healthReward", 6);
		gui.m_longstaffRewardsTextures = Textures("longStaffReward", 6);
		gui.m_slowmotionRewardsTextures = Textures("slowMotionReward", 6);
		gui.m_invincibleRewardsTextures = Textures("invincibleReward", 6);
		gui.m_killeveryoneRewardsTextures = Textures("killEveryoneReward", 6);

		// Each GUI style is one background image, built the same way as the menu's.
		gui.m_pauseGUIStyle = Style("pause");
		gui.m_scoreGUIStyle = Style("scoreBackground");
		gui.m_healthBGGUIStyle = Style("healthBackground");
		gui.m_healthPBGUIStyle = Style("healthBar");
		gui.m_energyBGDGUIStyle = Style("energyBackground");
		gui.m_energyPBGUIStyle = Style("energyBar");
		gui.m_rewardTimerBGGUIStyle = Style("rewardTimerBackground");
		gui.m_rewardTimerGUIStyle = Style("rewardTimerBar");
		gui.m_GUIStyleRewardButton = Style("noReward");
		gui.m_statsTextGUIStyle = Style("statsText");
		gui.m_statsDeadMenuGUIStyle = Style("stats");
		gui.m_stampGUIStyle = Style("stamp1");
		gui.m_bannerBottomGUIStyle = Style("deadBannerBottom");
		gui.m_bannerTopGUIStyle = Style("deadBannerTop");
		gui.m_leaderboardGUIStyle = Style("leaderboard");
		gui.m_achievementsGUIStyle = Style("achievements");
		gui.m_playAgainGUIStyle = Style("playAgain");
		gui.m_menuGUIStyle = Style("menu");
		gui.m_tutorialGUIStyle = Style("tutorial");
		gui.m_backButtonGUIStyle = Style("back");
		gui.m_pauseMenuBannerTopGUIStyle = Style("pauseBannerTop");
		gui.m_pauseMenuBannerBottomGUIStyle = Style("pauseBannerBottom");
		gui.m_pauseMenuResumeGUIStyle = Style("resume");
		gui.m_pauseMenuRestartGUIStyle = Style("restart");
		gui.m_pauseMenuHomeGUIStyle = Style("home");
		gui.m_pauseMenuSoundsGUIStyle = Style("soundsOn");
		gui.m_pauseMenuMusicGUIStyle = Style("musicOn");
		gui.m_musicOnTexture = new Texture2D("musicOn");
		gui.m_musicOffTexture = new Texture2D("musicOff");
		gui.m_soundsOnTexture = new Texture2D("soundsOn");
		gui.m_soundsOffTexture = new Texture2D("soundsOff");

		// Enemies
		GameObject popUpObject = Obj("ScorePopUp", null, Vector3.zero);
		// The score popup is built once and shared by all three enemies. The colours run from
		// opaque yellow to transparent orange.
		TextMesh popUpText = popUpObject.AddComponent<TextMesh>();
		popUpObject.AddComponent<Renderer>().material = new Material("scorePopUp");
		ScorePopUP popUp = popUpObject.AddComponent<ScorePopUP>();
		popUp.m_textMesh = popUpText;
		popUp.m_fromColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
		popUp.m_toColor = new Color(1.0f, 0.5f, 0.0f, 0.0f);
		Host.Prefab(popUpObject);

		// Enemy builds the shared body, animation and sounds; the wolf then gets its claws as a
		// child.
		EnemySurvive wolf = Enemy("Wolf", EnemySurviveType.MELEE, voice, popUp);
		GameObject claws = Obj("WolfClaws", wolf.gameObject, new Vector3(0.0f, 1.0f, 1.5f));
		// The claws' trigger box is a unit cube and starts disabled.
		Box(claws, Vector3.zero, Vector3.one).enabled = false;
		EnemyWeaponSurvive weapon = claws.AddComponent<EnemyWeaponSurvive>();
		weapon.m_enemy = wolf;
		weapon.m_audioSourcePrefab = voice;
		weapon.m_hitSounds = Sounds("clawHit", 2, 0.5f);
		weapon.m_hitBlockSounds = Sounds("clawHitBlock", 2, 0.5f);
		Swing clawsSwing = claws.AddComponent<Swing>();
		clawsSwing.m_animation = wolf.animation;
		// Attack is one of the clips Enemy adds to every enemy's Animation, so the name resolves
		// for the wolf.
		clawsSwing.m_clips = new string[] { "Attack" };
		// Host.Prefab is given the wolf only after the claws are attached.
		Host.Prefab(wolf.gameObject);

		EnemySurvive gorilla = Enemy("Gorilla", EnemySurviveType.RANGED, voice, popUp);
		gorilla.m_gorillaBall = Obj("GorillaBall", gorilla.gameObject, new Vector3(0.0f, 3.0f, 1.0f));
		gorilla.m_gorillaBall.AddComponent<Renderer>().material = new Material("gorillaBall");
		gorilla.m_ctrlGorillaBall = Obj("GorillaCtrlBall", gorilla.gameObject, new Vector3(0.0f, 3.0f, 1.0f));
		gorilla.m_ctrlGorillaBall.AddComponent<Renderer>().material = new Material("gorillaBallGlow");
		// The gorilla's energy ball is built unparented, with a Rigidbody, a clipless source and a
		// trigger box. It goes to Host.Prefab before the gorilla, which holds a reference to it.
		GameObject ballObject = Obj("GorillaEnergyBall", null, Vector3.zero);
		ballObject.AddComponent<Rigidbody>();
		Source(ballObject, null, false);
		Box(ballObject, Vector3.zero, Vector3.one);
		EnemyEnergyBall enemyBall = ballObject.AddComponent<EnemyEnergyBall>();
		enemyBall.m_explosionPrefab = Burst("GorillaBallExplosion", 0.5f);
		enemyBall.m_trail = ballObject.AddComponent<TrailRenderer>();
		enemyBall.m_audioSourcePrefab = voice;
		enemyBall.m_fireSounds = Sounds("gorillaBallFire", 2, 1.0f);
		enemyBall.m_hitSounds = Sounds("gorillaBallHit", 2, 0.5f);
		enemyBall.m_hitBlockSounds = Sounds("gorillaBallHitBlock", 2, 0.5f);
		gorilla.m_energyball = enemyBall;
		Host.Prefab(ballObject);
		Host.Prefab(gorilla.gameObject);

		EnemySurvive turtle = Enemy("Turtle", EnemySurviveType.STEALER, voice, popUp);
		// The lightning bolt is a standalone particle object that the turtle keeps a reference to;
		// like the ball, it is handed to Host.Prefab before its owner.
		GameObject boltObject = Obj("LightningBolt", null, Vector3.zero);
		boltObject.AddComponent<ParticleEmitter>();
		LightningBolt bolt = boltObject.AddComponent<LightningBolt>();
		bolt.m_explosionParticles = Burst("LightningExplosion", 1.0f);
		bolt.m_material = new Material("lightning");
		bolt.m_particlesColorWhenTouched = Color.cyan;
		bolt.m_particleAnimator = boltObject.AddComponent<ParticleAnimator>();
		turtle.m_lightningBoltPrefab = bolt;
		Host.Prefab(boltObject);
		Host.Prefab(turtle.gameObject);

		// Spawners on the compass points
		GameObject spawnerObject = Obj("SpawnerManager", null, Vector3.zero);
		// The compass names are listed clockwise from N to line up with the 45-degree steps of the
		// loop below.
		SpawnerManager spawner = spawnerObject.AddComponent<SpawnerManager>();
		string[] compass = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
		spawner.m_spawners = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			// Each step turns forward by 45 * i degrees about y. For i = 2 (E) the direction is
			// (1, 0, 0), so the point sits at (40, 0, 0) and faces -x, toward the centre.
			Vector3 direction = Quaternion.Euler(0.0f, 45.0f * i, 0.0f) * Vector3.forward;
			GameObject spawnPoint = Obj("SpawnPoint" + compass[i], spawnerObject, direction * 40.0f);
			spawnPoint.transform.forward = -direction;
			spawnPoint.AddComponent<SpawnPoint>();
			spawner.m_spawners[i] = spawnPoint.transform;
		}
		// Spawned enemies go under an Enemies object at the origin, and the spawner gets the three
		// built enemies as templates.
		spawner.m_ennemiesParent = Obj("Enemies", null, Vector3.zero).transform;
		spawner.m_meleeEnemy = wolf;
		spawner.m_rangedEnemy = gorilla;
		spawner.m_stealerEnemy = turtle;
		spawner.m_player = player;
		spawner.m_GUIManager = gui;

		// The ring that ends the raccoon's balls
		string[] walls = { "North", "East", "South", "West" };
		// The four walls step by 90 degrees from North, in the order of the names.
		for (int i = 0; i < 4; i++)
		{
			// For i = 1 (East) the direction is (1, 0, 0), so the wall sits at (65, 0, 0) and
			// faces outward.
			Vector3 direction = Quaternion.Euler(0.0f, 90.0f * i, 0.0f) * Vector3.forward;
			GameObject wall = Obj("PowerBallInterceptor" + walls[i], null, direction * 65.0f);
			wall.tag = "PowerBallInterceptor";
			wall.transform.forward = direction;
			// Each box is 150 wide along its local x, reaching 75 each side, past the 65 where its
			// neighbours stand, so the four walls meet at the corners.
			Box(wall, Vector3.zero, new Vector3(150.0f, 40.0f, 10.0f));
		}

		// Ads
		GameObject ads = Obj("Ads", null, Vector3.zero);
		// The ad object carries its background texture, the displayer and the listener together,
		// and the displayer and listener hold references to each other.
		ads.AddComponent<GUITexture>().texture = new Texture2D("adBackground");
		AdDisplayer adDisplayer = ads.AddComponent<AdDisplayer>();
		AdEventListener adListener = ads.AddComponent<AdEventListener>();
		adDisplayer.m_GUIManager = gui;
		adDisplayer.m_adEventListener = adListener;
		// The phone and tablet ad images, three of each, are paired by index with the three store
		// links per platform that follow.
		adDisplayer.m_ownAdsPhone = Textures("ownAdPhone", 3);
		adDisplayer.m_ownAdsTablet = Textures("ownAdTablet", 3);
		adDisplayer.m_ownAdsRelatedLinksAndroid = new string[] { "market://details?id=com.example.ownad1", "market://details?id=com.example.ownad2", "market://details?id=com.example.ownad3" };
		adDisplayer.m_ownAdsRelatedLinksIOS = new string[] { "itms-apps://example.com/ownad1", "itms-apps://example.com/ownad2", "itms-apps://example.com/ownad3" };
		adDisplayer.m_tabletFont = new Font("adFontTablet");
		adDisplayer.m_phoneFont = new Font("adFontPhone");
		adDisplayer.m_LDPhoneFont = new Font("adFontLDPhone");
		adDisplayer.m_textGUIStyle = Style("adText");
		adDisplayer.m_purchaseButtonGUIStyle = Style("removeAds");
		// Ads are switched on in the listener, and the spawner also gets the displayer and
		// listener.
		adListener.m_activateAds = true;
		adListener.m_adDisplayer = adDisplayer;
		spawner.m_adDisplayer = adDisplayer;
		spawner.m_adEventListener = adListener;
	}

	// Prefabs and parts

	private static MusicHandler Music(bool inGame)
	{
		// All three music clips are created, but only one is loaded into the looping source: the
		// in-game track when inGame is true, the menu track otherwise.
		GameObject music = Obj("MusicHandler", null, Vector3.zero);
		MusicHandler musicHandler = music.AddComponent<MusicHandler>();
		musicHandler.m_mainMenuMusic = Sound("menuMusic", 60.0f);
		musicHandler.m_inGameMusic = Sound("inGameMusic", 60.0f);
		musicHandler.m_deadMenuMusic = Sound("deadMenuMusic", 60.0f);
		Source(music, inGame ? musicHandler.m_inGameMusic : musicHandler.m_mainMenuMusic, true);
		return musicHandler;
	}

	/// <summary>
	/// Builds an object with a clipless AudioSource and an OSAudioSource and passes it to
	/// Host.Prefab. It returns the component rather than Host.Prefab's result, so callers hold the
	/// OSAudioSource.
	/// </summary>
	private static OSAudioSource AudioPrefab()
	{
		GameObject go = Obj("OSAudioSource", null, Vector3.zero);
		Source(go, null, false);
		OSAudioSource source = go.AddComponent<OSAudioSource>();
		Host.Prefab(go);
		return source;
	}

	/// <summary>
	/// Builds a one-shot particle burst: continuous emission is off, min and max energy are both
	/// set to life so every particle lasts the same, and Emit(5) asks for five particles once. The
	/// value from Host.Prefab is returned.
	/// </summary>
	private static GameObject Burst(string name, float life)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
		emitter.emit = false;
		emitter.minEnergy = life;
		emitter.maxEnergy = life;
		emitter.Emit(5);
		go.AddComponent<PFXOneShot>();
		return Host.Prefab(go);
	}

	/// <summary>
	/// Builds a menu entry with a 1 x 2 x 1 trigger box, a non-looping source whose clip is the
	/// lowercase name plus Hit, and a label child at 1.5 up showing the name. The label is the only
	/// child, which the menu code relies on through GetChild(0).
	/// </summary>
	private static GameObject Item(string name, GameObject parent, Vector3 position)
	{
		GameObject item = Obj(name, parent, position);
		Box(item, Vector3.zero, new Vector3(1.0f, 2.0f, 1.0f));
		Source(item, Sound(name.ToLowerInvariant() + "Hit", 0.5f), false);
		GameObject label = Obj(name + "Label", item, new Vector3(0.0f, 1.5f, 0.0f));
		label.AddComponent<TextMesh>().text = name;
		label.AddComponent<ObjectLabel>();
		return item;
	}

	/// <summary>
	/// Builds a tutorial slider with three slides, tutorialSlide1 to tutorialSlide3. The current
	/// slide sits at x = 0 and the previous one at x = -1, left of the screen, for sliding. The
	/// surviveMode flag is the only difference between the menu and fight versions.
	/// </summary>
	private static TutorialSlider Tutorial(bool surviveMode)
	{
		TutorialSlider slider = Obj("TutorialSlider", null, Vector3.zero).AddComponent<TutorialSlider>();
		slider.m_surviveMode = surviveMode;
		slider.m_tutorialSlides = Textures("tutorialSlide", 3);
		slider.m_currentSlide = Obj("TutorialCurrentSlide", null, new Vector3(0.0f, 0.2f, 0.0f)).AddComponent<GUITexture>();
		slider.m_previousSlide = Obj("TutorialPreviousSlide", null, new Vector3(-1.0f, 0.2f, 0.0f)).AddComponent<GUITexture>();
		slider.m_easeType = iTween.EaseType.easeOutQuad;
		slider.m_loadingTexture = new Texture2D("loading");
		slider.m_nextGUIStyle = Style("nextSlide");
		slider.m_previousGUIStyle = Style("previousSlide");
		slider.m_blackBannerGUIStyle = Style("blackBanner");
		slider.m_loadGUIStyle = Style("play");
		slider.m_readTutorialGUIStyle = Style("readTutorial");
		return slider;
	}

	/// <summary>
	/// A null sound leaves m_soundAttached false and m_sound null, so the attached flag always
	/// agrees with whether a clip was given.
	/// </summary>
	private static GUINotification Note(string name, Vector3 position, AudioClip sound)
	{
		GameObject go = Obj(name, null, position);
		go.AddComponent<GUITexture>().texture = new Texture2D(name);
		GUINotification note = go.AddComponent<GUINotification>();
		note.m_soundAttached = sound != null;
		note.m_sound = sound;
		return note;
	}

	/// <summary>
	/// Every reward note shares the position (0.5, 0.6, 5) and scales in and fades out, differing
	/// only in texture and sound.
	/// </summary>
	private static GUINotification RewardNote(string name)
	{
		GUINotification note = Note(name, new Vector3(0.5f, 0.6f, 5.0f), Sound(name.Replace("Notification", string.Empty), 1.0f));
		note.m_scaleIn = true;
		note.m_fadeOut = true;
		return note;
	}

	/// <summary>
	/// Every enemy gets the same seven clips and the body-fall and get-hit sounds for all three
	/// kinds, whatever its type. Type-specific clips are named from the lowercase name, so Wolf
	/// gives wolfDisappear and wolfPrepareAttack.
	/// </summary>
	private static EnemySurvive Enemy(string name, EnemySurviveType type, OSAudioSource voice, ScorePopUP popUp)
	{
		GameObject root = Obj(name, null, Vector3.zero);
		root.tag = "Enemy";
		Animation animation = root.AddComponent<Animation>();
		animation.AddClip("Run", 1.0f, true);
		animation.AddClip("PrepareAttack", 2.0f, false);
		animation.AddClip("Attack", 1.5f, false);
		animation.AddClip("Death", 2.0f, false);
		animation.AddClip("DeathBall", 2.0f, false);
		animation.AddClip("Disappear", 1.5f, false);
		animation.AddClip("Victory", 2.0f, false);
		Box(root, new Vector3(0.0f, 1.0f, 0.0f), new Vector3(2.0f, 2.0f, 2.0f));

		// The same type value is set on both the animation component and the enemy component.
		AnimateEnemySurvive animate = root.AddComponent<AnimateEnemySurvive>();
		animate.m_type = type;
		animate.m_audioSourcePrefab = voice;
		animate.m_wolfBodyFallSounds = Sounds("wolfBodyFall", 2, 0.8f);
		animate.m_turtleBodyFallSounds = Sounds("turtleBodyFall", 2, 0.8f);
		animate.m_gorillaBodyFallSounds = Sounds("gorillaBodyFall", 2, 0.8f);

		EnemySurvive enemy = root.AddComponent<EnemySurvive>();
		enemy.m_type = type;
		enemy.m_animation = animate;
		// The blood burst is named after the enemy, such as WolfBlood.
		enemy.m_enemyBlood = Burst(name + "Blood", 1.0f);
		enemy.m_trail = Obj(name + "Trail", root, new Vector3(0.3f, 1.0f, 0.5f)).AddComponent<TrailRenderer>();
		enemy.m_trailOptional = Obj(name + "TrailOptional", root, new Vector3(-0.3f, 1.0f, 0.5f)).AddComponent<TrailRenderer>();
		// The disappear particles use PFXTimed with a 1.5 death time rather than PFXOneShot, and
		// Host.Prefab's result is what the enemy keeps.
		GameObject disappear = Obj(name + "DisappearParticles", null, Vector3.zero);
		disappear.AddComponent<ParticleEmitter>();
		disappear.AddComponent<PFXTimed>().m_dieTime = 1.5f;
		enemy.m_disappearParticles = Host.Prefab(disappear);
		enemy.m_popUpGUI = popUp;
		enemy.m_audioSourcePrefab = voice;
		enemy.m_disappearSound = Sound(name.ToLowerInvariant() + "Disappear", 1.0f);
		enemy.m_prepareAttackSound = Sound(name.ToLowerInvariant() + "PrepareAttack", 1.0f);
		enemy.m_streamAttackStartSound = Sound("streamAttackStart", 1.0f);
		enemy.m_streamAttackSound = Sound("streamAttack", 1.0f);
		enemy.m_streamAttackHitSound = Sound("streamAttackHit", 0.5f);
		enemy.m_streamHitSound = Sound("streamHit", 1.0f);
		enemy.m_streamHitBlockSound = Sound("streamHitBlock", 1.0f);
		enemy.m_wolfGetHitSounds = Sounds("wolfGetHit", 2, 0.5f);
		enemy.m_gorillaGetHitSounds = Sounds("gorillaGetHit", 2, 0.5f);
		enemy.m_turtleGetHitSounds = Sounds("turtleGetHit", 2, 0.5f);
		enemy.m_wolfShortAttackVoices = Sounds("wolfShortAttack", 2, 0.5f);
		enemy.m_wolfLongAttackVoices = Sounds("wolfLongAttack", 2, 1.0f);
		return enemy;
	}

	/// <summary>
	/// Builds a player energy ball with a Rigidbody, a clipless source and a 3 x 1 x 3 trigger box.
	/// Both explosion bursts are named from the ball, so EnergyBallRed gives EnergyBallRedExplosion
	/// and EnergyBallRedExplosionRed.
	/// </summary>
	private static PlayerEnergyBall EnergyBall(string name, OSAudioSource voice)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		go.AddComponent<Rigidbody>();
		Source(go, null, false);
		Box(go, Vector3.zero, new Vector3(3.0f, 1.0f, 3.0f));
		PlayerEnergyBall ball = go.AddComponent<PlayerEnergyBall>();
		ball.m_explosionPrefab = Burst(name + "Explosion", 0.5f);
		ball.m_explosionPrefabRed = Burst(name + "ExplosionRed", 0.5f);
		ball.m_audioSourcePrefab = voice;
		ball.m_fireSounds = Sounds("energyBallFire", 2, 1.0f);
		ball.m_hitSounds = Sounds("energyBallHit", 2, 0.5f);
		Host.Prefab(go);
		return ball;
	}

	// Helpers

	private static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		// With a parent, position is local to it; without one, it is the world position. For
		// example, Staff at (0, 1, 10) is measured from Player, not from the world origin.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = position;
		}
		else
		{
			go.transform.position = position;
		}
		return go;
	}

	private static AudioClip Sound(string name, float length)
	{
		// Each call creates a new clip object, so the same name asked for twice gives two separate
		// clips.
		return new AudioClip(name, length);
	}

	private static AudioClip[] Sounds(string name, int count, float length)
	{
		// Names start at 1, so Sounds("clawHit", 2, 0.5f) gives clawHit1 and clawHit2; a count of
		// 0 gives an empty array.
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			clips[i] = Sound(name + (i + 1), length);
		}
		return clips;
	}

	private static Texture2D[] Textures(string name, int count)
	{
		// Same numbering as Sounds: Textures("stamp", 12) gives stamp1 to stamp12.
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			textures[i] = new Texture2D(name + (i + 1));
		}
		return textures;
	}

	private static AudioSource Source(GameObject go, AudioClip clip, bool loop)
	{
		// playOnAwake is always turned off here, so any source meant to start on its own, like the
		// achievement chime, has to turn it back on.
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = false;
		return source;
	}

	private static GUIStyle Style(string background)
	{
		// Only the normal state gets a background; the other states of the new style keep their
		// defaults.
		GUIStyle style = new GUIStyle();
		style.normal.background = new Texture2D(background);
		return style;
	}

	private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		// Every box built here is a trigger, so these colliders report overlaps rather than
		// blocking movement.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = true;
		return box;
	}

	private static Transform[] Path(GameObject parent, string name, params Vector3[] points)
	{
		// The points are numbered from 1 and parented under parent at local positions, so
		// Path(points, "TutorialPoint", a, b) makes TutorialPoint1 and TutorialPoint2; with no
		// points the array is empty.
		Transform[] path = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			path[i] = Obj(name + (i + 1), parent, points[i]).transform;
		}
		return path;
	}
}
