/*
 * Runs the player character of an arena fight in Unity, and tracks its lives, energy, score,
 * combo, rewards and achievements. Update advances all time-based state once per unpaused frame,
 * in real seconds rather than scaled game time. Other components report the player's actions in
 * through the public methods: kills and misses through IncrementCounter and IncrementCombo, hits
 * through InflictDamageToMe, and reward use through UseReward. Each combo milestone grants or
 * upgrades one held reward, and spending it starts one timed effect, or a kill-everyone spree that
 * teleports the player from enemy to enemy. Achievements are checked every frame against
 * EncryptedPlayerPrefs to show in-game banners, and SetAchievements writes the final results and
 * reports them to OpenFeintController.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Most public fields are scene references that Start and the reward methods use without null
/// checks, so each must be assigned in the inspector.
/// </summary>
public class Player : MonoBehaviour 
{
	#region Attributes

	public GUIManager m_GUIManager;
	public AnimatePlayer m_animation;
	public ControlManager m_controlManager;
	
	/// <summary>
	/// Banner shown by ShowAchievementNotification. It rests hidden at viewport y -0.2, slides up
	/// to y 0, fades out, and is then reset.
	/// </summary>
	public GameObject m_achievementNotification;
	public GUITexture m_achievementGUITexture;
	public GUIText m_achievementGUIText;
	
	/// <summary>
	/// Easing used by both the slide-in move and the fade-out tween of the achievement banner.
	/// </summary>
	public iTween.EaseType m_rewardNotificationEaseType;
	
	/// <summary>
	/// When false, no local score or achievement key is read for banners or written. Online unlocks
	/// in the Achieved methods still run if a user is logged in.
	/// </summary>
	public bool m_usePlayerPrefs = true;
	
	/// <summary>
	/// Shown only while the invincible reward's timer runs.
	/// </summary>
	public GameObject m_invincibleSphere;
	
	/// <summary>
	/// A random combo-spree banner fires whenever the combo reaches a positive multiple of this
	/// value, for example at combos 15, 30 and 45.
	/// </summary>
	public int m_comboSpreeNotificationEvery = 15;
	/// <summary>
	/// Starts at -1 so the first random notification index, which is 0 to 6, is never excluded.
	/// </summary>
	private int m_lastComboSpreeNotification = -1;
	
	// if the player becomes invincible
	public bool m_invincible;

	public GameObject m_RaccoonBlood;
	public PlayerEnergyBall m_energyball;
	public PlayerEnergyBall m_energyballRed;
	public Staff m_staff;
	public GameObject m_staffMesh;
	public GameObject m_spikeTop;
	public GameObject m_spikeBottom;
	public TrailRenderer m_staffTopRenderer;
	public TrailRenderer m_staffBottomRenderer;
	public GameObject m_teleportParticles;
	public TrailRenderer m_teleportRenderer;
	
	/// <summary>
	/// Seconds the banner takes to slide in, seconds its fade-out takes, and seconds it waits on
	/// screen before fading.
	/// </summary>
	public float m_rewardNotificationTimeIn = 0.5f;
	public float m_rewardNotificationTimeOut = 1.0f;
	public float m_rewardNotificationDelay = 1.0f;

	// Player audio
	public OSAudioSource m_audioSourcePrefab;
	
	/// <summary>
	/// IncrementCombo's combo sound and the lost-combo sound play at m_volume2D, scaled for the
	/// combo sound. Hit and death sounds play at m_volume.
	/// </summary>
	public AudioClip[] m_getHitSounds;
	public AudioClip m_dizzySound;
	
	public AudioClip m_getComboSound;
	public AudioClip m_looseComboSound;
	
	// Variables :
	public float m_maxLives = 3.0f;
	/// <summary>
	/// Lives are a float, so blocked hits can remove fractions and the health reward refills them
	/// continuously. Zero or less means dead.
	/// </summary>
	public float m_lives = 3.0f;
	/// <summary>
	/// Energy is capped to 0..m_energyMax, and each single energy ball costs 1.
	/// </summary>
	public float m_energyMax = 5.0f;
	public float m_energy = 5.0f;
	/// <summary>
	/// Passive energy regeneration per real second, multiplied by 6 while the energy reward is
	/// active.
	/// </summary>
	private float m_energyRewardTimeregen = 0.2f;
	public float m_volume = 1.0f;
	public float m_volume2D = 0.5f;
	
	/// <summary>
	/// Multiplier on incoming damage while blocking. A 1.0 hit costs 0.25 lives.
	/// </summary>
	private float m_blockingFactor = 0.25f;
	
	/// <summary>
	/// Score multiplier. It is 1 normally and 2, 3 or 5 while a double-points reward of rank 1, 2
	/// or 3 runs.
	/// </summary>
	private float m_comboFactor = 1.0f;
	
	/// <summary>
	/// Seconds of effect per reward rank. Rank 3 lasts 3 × 5 = 15 seconds.
	/// </summary>
	private float m_initialBonusTime = 5.0f;
	
	/// <summary>
	/// Passed to UpdateSlowMotion, so the slow-motion reward sets Time.timeScale to 1 / 2 = 0.5.
	/// </summary>
	private float m_playerSpeedInSlowMo = 2.0f;
	
	private Transform m_transform;
	
	private bool m_godMode;
	private bool m_blocking;
	private bool m_paused;
	
	// private variables for the GUI :
	private int m_counter = 0;
	/// <summary>
	/// Wolf, gorilla and turtle totals loaded from prefs in Start. They are added to this run's
	/// m_nb...Killed tallies for the long-term kill achievements.
	/// </summary>
	private int m_wolvesKilled = 0;
	private int m_gorillasKilled = 0;
	private int m_turtlesKilled = 0;
	/// <summary>
	/// Enemies that got past the player. It drives the tough-raccoon achievements.
	/// </summary>
	private int m_counterMiss = 0;
	/// <summary>
	/// m_combo multiplies score and is zeroed when the player takes damage. m_comboGUI mirrors it
	/// for display and reward thresholds, and is zeroed separately by ResetComboGUI or ResetCombo.
	/// </summary>
	private int m_combo = 0;
	private int m_comboGUI = 0;
	
	/// <summary>
	/// A reward is granted or upgraded each time m_comboGUI reaches a positive multiple of this
	/// value.
	/// </summary>
	private int m_rewardEveryXKilled = 10;
	
	/// <summary>
	/// Leaderboard ids passed to OpenFeintController for the normal and hard best scores.
	/// </summary>
	private int m_androidLeaderBoardNormalId = 996146;
	private int m_androidLeaderBoardHardId = 996156;
	
	// SCORE
	private bool m_beatHighScore = false;
	/// <summary>
	/// Run totals read by the score getters and the achievement checks.
	/// </summary>
	private float m_score = 0.0f;
	private int m_bestCombo = 0;
	private int m_nbAttackFailed = 0;
	/// <summary>
	/// Largest single UpdateScore award this run.
	/// </summary>
	private float m_mostRewardedKill = 0;
	private int m_nbOfAOEAttack = 0;
	private int m_nbOfDoubleAttack = 0;
	private int m_nbOfEnergyBallAttack = 0;
	/// <summary>
	/// Counts every UseReward call that gets past the killing-spree check. The no-reward
	/// achievements require it to stay 0.
	/// </summary>
	private int m_nbRewardUsed = 0;
	
	/// <summary>
	/// This run's kills per enemy type, filled by IncrementCounter.
	/// </summary>
	private int m_nbGorillaKilled = 0;
	private int m_nbTurtleKilled = 0;
	private int m_nbWolfKilled = 0;
	
	
	// REWARD
	private RewardType m_reward = RewardType.NONE;
	/// <summary>
	/// The one held, unspent reward and its rank, 1 to 3. Spending it resets both.
	/// </summary>
	private int m_rewardRank = 0;
	/// <summary>
	/// m_rewardTimer is the countdown shown by the GUI for the last spent reward. m_maxRewardTimer
	/// is its starting value, used to get the 0..1 fraction.
	/// </summary>
	private float m_rewardTimer = 0.0f;
	private float m_maxRewardTimer = 0.0f;
	
	// timers :
	private float m_energyRewardTimer = 0.0f;
	/// <summary>
	/// One countdown per timed reward. Each runs in real seconds, and its effect ends once it drops
	/// below zero.
	/// </summary>
	private float m_doublePointsRewardTimer = 0.0f;
	private float m_healthRewardTimer = 0.0f;
	private float m_longerStaffRewardTimer = 0.0f;
	private float m_slowMotionRewardTimer = 0.0f;
	private float m_invincibleRewardTimer = 0.0f;
	/// <summary>
	/// Real seconds since the last teleport kill in a spree.
	/// </summary>
	private float m_killingSpreeTimer = 0.0f;
	
	// bool for rewards usage :
	private bool m_energyRewardUsed = false;
	private bool m_healthRewardUsed = false;
	private bool m_doublePointsRewardUsed = false;
	/// <summary>
	/// Flags for the active timed effects. Several can be active at once, because spending a reward
	/// only starts a timer.
	/// </summary>
	private bool m_LongerStaffRewardUsed = false;
	private bool m_slowMotionRewardUsed = false;
	private bool m_invincibleRewardUsed = false;
	/// <summary>
	/// m_isOnAKillingSpree is set when the kill-everyone reward is spent. The teleport kills run
	/// only while m_performingAKillingSpree is also set from outside through
	/// SetPerformingKillingSpree.
	/// </summary>
	private bool m_isOnAKillingSpree = false;
	private bool m_performingAKillingSpree = false;
	
	/// <summary>
	/// Enemies still to be killed in the current spree. Teleports take them from the front.
	/// </summary>
	private List<GameObject> m_killingSpreeEnemies;
	
	
	// Key prefs
	string m_key_bestScoreHard = "a_hard_bestScore";
	/// <summary>
	/// Keys into EncryptedPlayerPrefs. Achievement keys hold the string "done" once earned, and the
	/// three counter keys hold ints.
	/// </summary>
	string m_key_bestScoreNormal = "a_normal_bestScore";
	string m_key_achievement_100Kills = "a_100Kills";
	string m_key_achievement_250Kills = "a_250Kills";
	string m_key_achievement_500Kills = "a_500Kills";
	string m_key_achievement_50Combo = "a_50Combo";
	string m_key_achievement_100Combo = "a_100Combo";
	string m_key_achievement_150Combo = "a_150Combo";
	string m_key_achievement_NoReward1 = "a_NoReward1";
	string m_key_achievement_NoReward2 = "a_NoReward2";
	string m_key_achievement_NoReward3 = "a_NoReward3";
	string m_key_achievement_NoReward4 = "a_NoReward4";
	string m_key_achievement_NoReward5 = "a_NoReward5";
	string m_key_achievement_gorillaFearLess1 = "a_GorillaFearLess1";
	string m_key_achievement_gorillaFearLess2 = "a_GorillaFearLess2";
	string m_key_achievement_gorillaFearLess3 = "a_GorillaFearLess3";
	string m_key_achievement_toughRaccoon1 = "a_ToughRaccoon1";
	string m_key_achievement_toughRaccoon2 = "a_ToughRaccoon2";
	string m_key_achievement_toughRaccoon3 = "a_ToughRaccoon3";
	string m_key_achievement_wolfAssassin = "a_wolfAssassin";
	string m_key_achievement_wolfCounter = "a_wolfCounter";
	string m_key_achievement_gorillaKiller = "a_gorillaKiller";
	string m_key_achievement_gorillaCounter = "a_gorillaCounter";
	string m_key_achievement_turtleEradicator = "a_turtleEradicator";
	string m_key_achievement_turtleCounter = "a_turtleCounter";
	
	/// <summary>
	/// Ids passed to OpenFeintController.UnlockAchievement, each paired with the pref key of the
	/// same achievement.
	/// </summary>
	int achievement100killsId = 1380112;
	int achievement250killsId = 1410592;
	int achievement500killsId = 1410602;
	int achievement50comboId = 1380132;
	int achievement100comboId = 1380122;
	int achievement150comboId = 1410612;
	int achievementNoReward1 = 1410042;
	int achievementNoReward2 = 1410052;
	int achievementNoReward3 = 1410062;
	int achievementNoReward4 = 1410072;
	int achievementNoReward5 = 1410082;
	int gorillaNoFear1 = 1410352;
	int gorillaNoFear2 = 1410372;
	int gorillaNoFear3 = 1410392;
	int toughRaccoon1 = 1410562;
	int toughRaccoon2 = 1410572;
	int toughRaccoon3 = 1410582;
	
	int wolfAssassin = 1426692;
	int gorillaKiller = 1426702;
	int turtleEradicator = 1426712;

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Puts the player into its starting state: no reward, the longer-staff parts and invincibility
	/// sphere hidden, the achievement banner prepared and hidden, and the persisted kill counters
	/// loaded.
	/// </summary>
	void Start()
	{
		Screen.sleepTimeout = 0.0f;
		// Restores normal speed if a slowed time scale is still set when the scene starts.
		if (Time.timeScale < 1.0f)
			Time.timeScale = 1.0f;
		// Caches the transform, which every later method uses.
		m_transform = transform;
		m_reward = RewardType.NONE;
		m_spikeTop.SetActiveRecursively(false);
		m_spikeBottom.SetActiveRecursively(false);
		m_staffMesh.SetActiveRecursively(false);
		m_invincibleSphere.active = false;
		m_killingSpreeEnemies = new List<GameObject>();
		m_teleportRenderer.enabled = false;
		// Makes the banner background as wide as the screen, centred on the texture's position,
		// and a tenth of the screen tall.
		m_achievementGUITexture.pixelInset = new Rect(-Screen.width * 0.5f, 0f, Screen.width, Screen.height / 10f);
		m_achievementGUITexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_achievementGUIText.text = "none";
		m_achievementNotification.transform.position = new Vector3(0.0f, -0.2f, 1.0f);
		m_achievementNotification.SetActiveRecursively(false);
		// Missing keys give 0, so a first run starts these long-term counters from zero.
		m_wolvesKilled = EncryptedPlayerPrefs.GetInt(m_key_achievement_wolfCounter, 0);
		m_turtlesKilled = EncryptedPlayerPrefs.GetInt(m_key_achievement_turtleCounter, 0);
		m_gorillasKilled = EncryptedPlayerPrefs.GetInt(m_key_achievement_gorillaCounter, 0);
	}


	/// <summary>
	/// Does nothing while the GUI reports a pause, so all timers freeze. Otherwise it regenerates,
	/// ticks every reward timer and then checks achievements against the updated state.
	/// </summary>
	void Update()
	{
		if (IsPaused())
			return;
		// Death is called on every frame while lives are at or below zero, not just once.
		if (m_lives <= 0)
			m_animation.Death();
		UpdateEnergyWithTime();
		UpdateHealthWithTime();
		UsingEnergyReward();
		UsingHealthReward();
		UsingDoublePointReward();
		UsingLongerRangeReward();
		UsingSlowMotionReward();
		UsingInvincibleReward();
		UsingKillEveryoneReward();
		// Runs after the reward methods, so a reward spent this frame starts counting down here.
		UpdateRewardTimerGUI();
		CheckForAchievements();
	}
	#endregion

	#region Energy ball
	/// <summary>
	/// Needs more than 1 energy, so at exactly 1.0 nothing is thrown. It costs 1 energy. The ball
	/// starts at the player's x and z at a fixed height and moves 50 units per second along the
	/// facing, or against it when forward is false.
	/// </summary>
	public void ThrowEnergyBall(bool forward = true)
	{
		if (m_energy > 1)
		{
			PlayerEnergyBall ball;
			// The red ball is used while the longer-staff reward is active.
			if (m_LongerStaffRewardUsed)
				ball = (PlayerEnergyBall)Instantiate(m_energyballRed, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
			else
				ball = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
			ball.SetPlayer(this);
			if (forward)
				ball.SetVelocity(m_transform.TransformDirection(Vector3.forward * 50));
			else
			{
				ball.SetVelocity(m_transform.TransformDirection(-Vector3.forward * 50));
				// A backward throw is counted as a double attack for the stats.
				m_nbOfDoubleAttack++;
			}
			// The tag tells single throws apart from the eight-ball burst.
			ball.tag = "SingleEnergyBall";
			UpdateEnergy(-1f);
		}
	}

	/// <summary>
	/// Spawns eight balls at the player and sends them out at 45° steps in world axes, ignoring the
	/// player's facing. The four diagonal directions are not normalised, so those balls move at
	/// 50√2 ≈ 70.7 rather than 50.
	/// </summary>
	public void ThrowMultiBalls()
	{
		PlayerEnergyBall ball1 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball2 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball3 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball4 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		ball1.SetPlayer(this);
		ball2.SetPlayer(this);
		ball3.SetPlayer(this);
		ball4.SetPlayer(this);
		ball1.SetVelocity(Vector3.forward * 50);
		ball2.SetVelocity(-Vector3.forward * 50);
		ball3.SetVelocity(Vector3.right * 50);
		ball4.SetVelocity(-Vector3.right * 50);

		PlayerEnergyBall ball5 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball6 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball7 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		PlayerEnergyBall ball8 = (PlayerEnergyBall)Instantiate(m_energyball, new Vector3(m_transform.position.x, 1.85f, m_transform.position.z), m_transform.rotation);
		ball5.SetPlayer(this);
		ball6.SetPlayer(this);
		ball7.SetPlayer(this);
		ball8.SetPlayer(this);
		ball5.SetVelocity((Vector3.forward + Vector3.right) * 50);
		ball6.SetVelocity((Vector3.forward - Vector3.right) * 50);
		ball7.SetVelocity((-Vector3.forward + Vector3.right) * 50);
		ball8.SetVelocity((-Vector3.forward - Vector3.right) * 50);
		ball1.tag = "MultipleEnergyBall";
		ball8.tag = "MultipleEnergyBall";
		ball7.tag = "MultipleEnergyBall";
		ball6.tag = "MultipleEnergyBall";
		ball5.tag = "MultipleEnergyBall";
		ball4.tag = "MultipleEnergyBall";
		ball3.tag = "MultipleEnergyBall";
		ball2.tag = "MultipleEnergyBall";
		// Each burst counts as one area attack, whatever it hits.
		m_nbOfAOEAttack++;
	}
		
	#endregion

	#region Rewards
	/// <summary>
	/// Called from IncrementCombo. Acts only when m_comboGUI is a positive multiple of
	/// m_rewardEveryXKilled. With the default 10, combo 10 grants a random rank-1 reward, 20 and 30
	/// raise it to ranks 2 and 3, and 40 and later change nothing.
	/// </summary>
	public void UpgradeReward()
	{
		// The <= 0 test rejects combo 0, since 0 % 10 is also 0.
		if (m_comboGUI % m_rewardEveryXKilled != 0 || m_comboGUI <= 0)
			return;
		// With no reward held, a random one is rolled at rank 1 and slid onto the GUI.
		if (m_reward == RewardType.NONE)
		{
			GetARandomReward();
			m_GUIManager.SlideRewardIn();
		}
		else if (m_rewardRank < 3)
		{
			// The upgrade banner is skipped during a spree or a special attack, but the texture
			// and background still update.
			m_rewardRank++;
			if (!m_isOnAKillingSpree && !IsPerformingSpecialAttack())
				m_GUIManager.SlideRewardUpNotification();
			m_GUIManager.SetRewardTexture(m_reward, m_rewardRank, false);
			m_GUIManager.ScaleRewardBackground();
		}
	}

	/// <summary>
	/// Rolls a float in 0..100. The first five types get 15% each, INVINCIBLE 10% (75–85) and
	/// KILLEVERYONE 15%. The final &lt;= 100 also takes Random.value = 1.0.
	/// </summary>
	private void GetARandomReward()
	{
		float randPercent = (Random.value * 100);
		if (randPercent < 15)
			m_reward = RewardType.ENERGY;
		else if (randPercent < 30)
			m_reward = RewardType.DOUBLEPOINTS;
		else if (randPercent < 45)
			m_reward = RewardType.HEALTH;
		else if (randPercent < 60)
			m_reward = RewardType.LONGERSTAFF;
		else if (randPercent < 75)
			m_reward = RewardType.SLOWMOTION;
		else if (randPercent < 85)
			m_reward = RewardType.INVINCIBLE;
		else if (randPercent <= 100)
			m_reward = RewardType.KILLEVERYONE;
		m_rewardRank = 1;
		m_GUIManager.SetRewardTexture(m_reward, m_rewardRank, false);
	}
	
	
	/// <summary>
	/// Spends the held reward. Timed rewards last rank × 5 real seconds, for example rank 2 gives
	/// 10 seconds. Afterwards the GUI timer is started for every type but KILLEVERYONE, the reward
	/// is cleared and the use is counted.
	/// </summary>
	public void UseReward()
	{
		// Ignored during a spree, so the spree cannot be stacked with another reward.
		if (m_isOnAKillingSpree)
			return;
		// With no reward held, the steps after the type checks still run, including the use
		// counter.
		if (m_reward == RewardType.NONE)
		{
		}
		else if (m_reward == RewardType.ENERGY)
		{
			m_energyRewardUsed = true;
			m_energyRewardTimer = m_rewardRank * m_initialBonusTime;
			m_rewardTimer = m_energyRewardTimer;
		}
		else if (m_reward == RewardType.DOUBLEPOINTS)
		{
			// Drops any earlier double-points factor to 1 before setting the new one, so factors
			// never stack.
			if (m_comboFactor > 1)
				m_comboFactor = 1;
			if (m_rewardRank == 1)
				m_comboFactor = 2;
			else if (m_rewardRank == 2)
				m_comboFactor = 3;
			else if (m_rewardRank == 3)
				m_comboFactor = 5;
			m_doublePointsRewardTimer = m_rewardRank * m_initialBonusTime;
			m_doublePointsRewardUsed = true;
			m_rewardTimer = m_doublePointsRewardTimer;
		}
		else if (m_reward == RewardType.HEALTH)
		{
			m_healthRewardUsed = true;
			m_healthRewardTimer = m_rewardRank * m_initialBonusTime;
			m_rewardTimer = m_healthRewardTimer;
		}
		else if (m_reward == RewardType.LONGERSTAFF)
			LongerRange();
		else if (m_reward == RewardType.SLOWMOTION)
			UpdateSlowMotion(m_playerSpeedInSlowMo, m_rewardRank * m_initialBonusTime, true);
		else if (m_reward == RewardType.INVINCIBLE)
			UseInvincible();
		else if (m_reward == RewardType.KILLEVERYONE)
			UseKillEveryOne();
		// A spree has no countdown, so the GUI timer and its maximum are left alone.
		if (m_reward != RewardType.KILLEVERYONE)
		{
			m_GUIManager.PopUpRewardTimer();
			m_maxRewardTimer = m_rewardTimer;
		}
		m_GUIManager.SlideRewardOut();
		// Rank goes back to 1 and type to NONE, so the next combo milestone rolls a fresh reward.
		m_rewardRank = 1;
		m_reward = RewardType.NONE;
		m_nbRewardUsed++;
	}


	public void ResetReward()
	{
		m_reward = RewardType.NONE;
	}

	/// <summary>
	/// Ticks the energy reward in real seconds. Dividing scaled deltaTime by timeScale undoes slow
	/// motion: at timeScale 0.5, 0.0083 / 0.5 = 0.0167 s per 60 fps frame.
	/// </summary>
	private void UsingEnergyReward()
	{
		if (m_energyRewardUsed)
		{
			m_energyRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_energyRewardTimer < 0)
				m_energyRewardUsed = false;
		}
	}

	/// <summary>
	/// Ticks double points in real seconds. At expiry the score multiplier returns to 1.
	/// </summary>
	private void UsingDoublePointReward()
	{
		if (m_doublePointsRewardUsed)
		{
			m_doublePointsRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_doublePointsRewardTimer < 0)
			{
				m_doublePointsRewardUsed = false;
				// This is the only place the double-points factor goes back to 1, apart from the
				// reset in UseReward.
				m_comboFactor = 1;
			}
		}
	}
	
	private void UsingHealthReward()
	{
		if (m_healthRewardUsed)
		{
			m_healthRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_healthRewardTimer < 0)
				m_healthRewardUsed = false;
		}
	}

	/// <summary>
	/// Ticks the longer-staff reward. At expiry it undoes LongerRange: trails back on, normal staff
	/// range, extra mesh and spikes hidden.
	/// </summary>
	private void UsingLongerRangeReward()
	{
		if (m_LongerStaffRewardUsed)
		{
			m_longerStaffRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_longerStaffRewardTimer < 0)
			{
				m_LongerStaffRewardUsed = false;
				m_staffTopRenderer.enabled = true;
				m_staffBottomRenderer.enabled = true;
				m_staff.NormalRange();
				m_staffMesh.SetActiveRecursively(false);
				m_spikeTop.SetActiveRecursively(false);
				m_spikeBottom.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Ticks invincibility. At expiry the flag and the sphere are turned off.
	/// </summary>
	private void UsingInvincibleReward()
	{
		if (m_invincibleRewardUsed)
		{
			m_invincibleRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_invincibleRewardTimer < 0)
			{
				m_invincible = false;
				m_invincibleRewardUsed = false;
				m_invincibleSphere.active = false;
			}
		}
	}

	/// <summary>
	/// Sets Time.timeScale to 1/speed, so speed 2 gives 0.5. Animation speed is adjusted only when
	/// no slow-motion reward is active already. With reward true, it starts the real-time countdown
	/// that UsingSlowMotionReward uses to restore normal time.
	/// </summary>
	public void UpdateSlowMotion(float speed, float time, bool reward)
	{
		Time.timeScale = 1.0f / speed;
		if (!m_slowMotionRewardUsed)
			m_animation.UpdateAnimationSpeed(speed, time);
		if (reward)
		{
			m_slowMotionRewardTimer = time;
			m_slowMotionRewardUsed = true;
			m_rewardTimer = m_slowMotionRewardTimer;
		}
	}

	/// <summary>
	/// At expiry, time scale and animation speeds return to normal.
	/// </summary>
	private void UsingSlowMotionReward()
	{
		if (m_slowMotionRewardUsed)
		{
			m_slowMotionRewardTimer -= Time.deltaTime / Time.timeScale;
			if (m_slowMotionRewardTimer < 0)
			{
				m_slowMotionRewardUsed = false;
				Time.timeScale = 1.0f;
				m_animation.ResetAnimationsSpeed();
			}
		}
	}
	
	/// <summary>
	/// Starts the longer-staff reward for rank × 5 real seconds. It swaps the staff trails for the
	/// long mesh and spikes and tells the staff to use its longer range. Public, and it reads the
	/// current m_rewardRank.
	/// </summary>
	public void LongerRange()
	{
		m_longerStaffRewardTimer = m_rewardRank * m_initialBonusTime;
		m_rewardTimer = m_longerStaffRewardTimer;
		m_LongerStaffRewardUsed = true;
		m_staffTopRenderer.enabled = false;
		m_staffBottomRenderer.enabled = false;
		m_staff.LongerRange();
		m_staffMesh.SetActiveRecursively(true);
		m_spikeTop.SetActiveRecursively(true);
		m_spikeBottom.SetActiveRecursively(true);
	}

	/// <summary>
	/// Starts invincibility for rank × 5 real seconds. While it runs, InflictDamageToMe ignores
	/// hits and misses do not reset the combo.
	/// </summary>
	private void UseInvincible()
	{
		m_invincibleRewardTimer = m_rewardRank * m_initialBonusTime;
		m_rewardTimer = m_invincibleRewardTimer;
		m_invincible = true;
		m_invincibleRewardUsed = true;
		m_invincibleSphere.active = true;
	}

	/// <summary>
	/// Queues enemies for the spree. Rank 1 keeps at most 3, rank 2 at most 5 and rank 3 all of
	/// them. For example, rank 2 with 7 tagged enemies drops the 2 that RemoveFarestEnemy picks.
	/// </summary>
	private void UseKillEveryOne()
	{
		// Only objects tagged "Enemy" at this moment are targeted.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies)
			m_killingSpreeEnemies.Add(enemy);
		// With no enemies there is no spree, but UseReward still clears the reward.
		int nbKills = m_killingSpreeEnemies.Count;
		if (nbKills == 0)
			return;
		if (m_rewardRank == 1)
		{
			if (nbKills >= 3)
				nbKills = 3;
		}
		else if (m_rewardRank == 2)
		{
			if (nbKills >= 5)
				nbKills = 5;
		}
		while (m_killingSpreeEnemies.Count > nbKills)
			RemoveFarestEnemy();
		// Sets the spree flag. The kills happen later, in UsingKillEveryoneReward.
		m_isOnAKillingSpree = true;
		m_GUIManager.ActivateKillingSpreeTexture();
	}
	
	/// <summary>
	/// Removes the queued enemy whose position is farthest from the world origin. The distance is
	/// not measured from the player. Squared length gives the same order without a square root.
	/// </summary>
	private void RemoveFarestEnemy()
	{
		float distMax = -1.0f;
		int idxMax = 0;
		for (int i = 0; i < m_killingSpreeEnemies.Count; i++)
		{
			float newDist = m_killingSpreeEnemies[i].transform.position.sqrMagnitude;
			if (newDist > distMax)
			{
				distMax = newDist;
				idxMax = i;
			}
		}
		// On a tie the earlier enemy stays selected, since only a strictly larger distance
		// replaces it.
		m_killingSpreeEnemies.RemoveAt(idxMax);
	}

	/// <summary>
	/// Drives the spree. Once the outside flag allows it, one queued enemy is killed every 0.3 real
	/// seconds. When the queue is empty the player returns to the origin facing +Z, and the spree
	/// and trail are switched off.
	/// </summary>
	private void UsingKillEveryoneReward()
	{
		if (!m_isOnAKillingSpree)
			return;
				
		m_teleportRenderer.enabled = true;

		if (m_performingAKillingSpree)
		{
			// Real-time accumulation, so slow motion does not stretch the spacing between
			// teleports.
			m_killingSpreeTimer += Time.deltaTime / Time.timeScale;
			if (m_killingSpreeTimer >= 0.3f)
			{
				if (m_killingSpreeEnemies.Count == 0)
				{
					m_isOnAKillingSpree = false;
					m_transform.position = Vector3.zero;
					m_transform.forward = Vector3.forward;
					m_killingSpreeTimer = 0.0f;
					m_performingAKillingSpree = false;
					m_teleportRenderer.enabled = false;
				}
				else
					KillAnEnemy();
			}
		}
	}
					
	/// <summary>
	/// Teleports the player 10 units in front of the next queued enemy, turned to face it.
	/// Particles appear at both the departure and arrival points. The control manager then performs
	/// the attack, the enemy leaves the queue and the 0.3 s wait restarts.
	/// </summary>
	private void KillAnEnemy()
	{
		Instantiate(m_teleportParticles, m_transform.position, m_transform.rotation);
		GameObject currentEnemy = m_killingSpreeEnemies[0];
		// The player lands along the enemy's own facing. Reversing that facing makes the player
		// look back at the enemy.
		m_transform.position = currentEnemy.transform.position + currentEnemy.transform.forward * 10;
		m_transform.forward = -currentEnemy.transform.forward;
		Instantiate(m_teleportParticles, m_transform.position, m_transform.rotation);
		m_controlManager.KillingSpreeAttack(m_transform.forward);
		m_killingSpreeEnemies.RemoveAt(0);
		m_killingSpreeTimer = 0.0f;
	}
	
		
	/// <summary>
	/// Passive energy regeneration in real time: 0.2 per second, or 1.2 with the energy reward.
	/// From empty to the default 5 takes 25 s normally, or about 4.2 s with the reward.
	/// </summary>
	public void UpdateEnergyWithTime()
	{
		// Also clamps energy that arrived above the cap.
		if (m_energy >= m_energyMax)
		{
			m_energy = m_energyMax;
			return;
		}
		if (m_energy < 0)
			m_energy = 0;
		if (m_energyRewardUsed)
			m_energy += (m_energyRewardTimeregen * Time.deltaTime / Time.timeScale * 6);
		else
			m_energy += (m_energyRewardTimeregen * Time.deltaTime / Time.timeScale);
		// Clamps any overshoot from this frame's regeneration.
		if (m_energy >= m_energyMax)
			m_energy = m_energyMax;
	}


	/// <summary>
	/// Lives regenerate only while the health reward runs and the player is alive, at 0.1 × 6 = 0.6
	/// per real second, up to m_maxLives. A rank-1 reward of 5 s can restore 3 lives.
	/// </summary>
	private void UpdateHealthWithTime()
	{
		if (m_lives > 0)
		{
			if (m_lives >= m_maxLives)
			{
				m_lives = m_maxLives;
				return;
			}
			if (m_healthRewardUsed)
				m_lives += (0.1f * Time.deltaTime / Time.timeScale * 6);
			if (m_lives >= m_maxLives)
				m_lives = m_maxLives;
		}
	}
	
	/// <summary>
	/// Counts the GUI reward timer down in real seconds, clamped at 0. It pauses while an area
	/// attack is pending or a spree is running.
	/// </summary>
	private void UpdateRewardTimerGUI()
	{
		if (!WillAOEAttack() && !m_isOnAKillingSpree)
			m_rewardTimer -= Time.deltaTime / Time.timeScale;
		if (m_rewardTimer < 0)
			m_rewardTimer = 0;
	}

	#endregion

	#region GetReward
	public RewardType GetReward()
	{
		return m_reward;
	}
		
	
	public string GetRewardString()
	{
		return m_reward.ToString() + " " + m_rewardRank;
	}
		

	public float GetRewardTime()
	{
		return m_rewardTimer;
	}
	
	public float GetMaxRewardTime()
	{
		return m_maxRewardTimer;
	}

	/// <summary>
	/// The remaining share of the last reward's duration, for example 7.5 / 15 = 0.5.
	/// </summary>
	public float GetRewardTime01()
	{
		return m_rewardTimer / m_maxRewardTimer;
	}
		

	public int GetRewardEvery()
	{
		return m_rewardEveryXKilled;
	}
	
	public int GetRewardRank()
	{
		return m_rewardRank;
	}


	public bool IsDead()
	{
		return m_lives <= 0;
	}
	
	public bool IsAttacking()
	{
		return m_animation.IsAttacking();
	}
	
	public bool IsInSlowMotion()
	{
		return m_slowMotionRewardUsed;
	}
		
	public bool IsUsingLongerRangeReward()
	{
		return m_LongerStaffRewardUsed;
	}

	public bool IsInvincible()
	{
		return m_invincible;
	}

	public bool IsOnAKillingSpree()
	{
		return m_isOnAKillingSpree;
	}
		
	public void SetGodMode(bool activate)
	{
		m_godMode = activate;
	}


	public bool IsInGodMode()
	{
		return m_godMode;
	}

	public bool IsBlocking()
	{
		return m_blocking;
	}
	
	public bool WillAOEAttack()
	{
		return m_controlManager.WillAOEAttack();
	}


	public bool IsPerformingSpecialAttack()
	{
		return m_animation.IsPerformingSpecialAttack();
	}


	public void SetDirection(Vector3 v)
	{
		m_transform.forward = v;
	}
	
	public Vector3 GetDirection()
	{
		return m_transform.forward;
	}

	
	/// <summary>
	/// Set from outside to let UsingKillEveryoneReward start the teleport kills.
	/// </summary>
	public void SetPerformingKillingSpree(bool v)
	{
		m_performingAKillingSpree = v;
	}

	#endregion

	#region Lives & Energy
	/// <summary>
	/// Adds a signed change and clamps the result to 0..m_energyMax.
	/// </summary>
	public void UpdateEnergy(float value)
	{
		m_energy += value;
		if (m_energy < 0)
			m_energy = 0;
		if (m_energy > m_energyMax)
			m_energy = m_energyMax;
	}

	/// <summary>
	/// Healing is ignored once dead. Damage and healing are clamped to 0..m_maxLives.
	/// </summary>
	private void UpdateHealth(float value)
	{
		if (m_lives > 0)
			m_lives += value;
		if (m_lives < 0)
			m_lives = 0;
		if (m_lives > m_maxLives)
			m_lives = m_maxLives;
	}
	#endregion

	#region Attack
	/// <summary>
	/// Applies an enemy hit unless god mode or invincibility is on. The combo is lost, the hit
	/// reaction and blood run, and lives drop by the damage, or a quarter of it while blocking.
	/// Then it either shakes the camera or handles death.
	/// </summary>
	public void InflictDamageToMe(float damages, Vector3 enemyPos)
	{
		if (m_godMode || m_invincible)
			return;
		
		// The lost-combo sound plays only when there was a combo worth losing.
		if (m_combo > 1)
		{
			OSAudioSource GetComboLost = Instantiate(m_audioSourcePrefab, transform.position, Quaternion.identity) as OSAudioSource;
			GetComboLost.Play(m_looseComboSound, m_volume2D, false);
		}
		
		// Only the scoring combo is zeroed here. m_comboGUI keeps its value.
		m_combo = 0;
		HasBeenHitBy(enemyPos);
		
		// Blood is parented to the player so it follows the player's movement.
		GameObject clone = Instantiate(m_RaccoonBlood, m_transform.position, m_transform.rotation) as GameObject;
		clone.transform.parent = m_transform;
		
		// Lives are reduced here directly rather than through UpdateHealth, so they can drop below
		// zero. IsDead and Update treat any value ≤ 0 as dead.
		if (m_blocking)
			m_lives -= (damages * m_blockingFactor);
		else
			m_lives -= damages;
		
		// A blocked hit gives a shorter, smaller camera shake than an unblocked one.
		if (m_lives > 0)
		{
			OSAudioSource hit = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			hit.Play(m_getHitSounds[Random.Range(0, m_getHitSounds.Length)], m_volume, false);
			if (m_blocking)
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.0f, 0.5f), "time", 0.1f));
			else
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(1.0f, 0.0f, 1.0f), "time", 0.3f));
		}
		else
		{
			// On death, time returns to normal speed and the slow-motion timer is zeroed. Its flag
			// stays set, so UsingSlowMotionReward clears it on the next unpaused frame.
			Time.timeScale = 1.0f;
			OSAudioSource soundDeath = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			soundDeath.PlayTwoSounds(m_getHitSounds[Random.Range(0, m_getHitSounds.Length)], m_dizzySound, m_volume, false);
			if (m_slowMotionRewardTimer > 0)
				m_slowMotionRewardTimer = 0;
			m_GUIManager.SetPlayerIsDead(true);
			iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(5.0f, 0.0f, 5.0f), "time", 1.0f));
		}
	}
		
	

	/// <summary>
	/// Plays the hit reaction and turns the player, except in god mode, mid-attack or while
	/// blocking. The facing is set to the enemy's position with its height dropped, which points at
	/// the enemy when the player stands at the origin.
	/// </summary>
	public void HasBeenHitBy(Vector3 enemyPos)
	{
		if (m_godMode || m_animation.IsAttacking() || m_blocking)
			return;
		m_animation.Hit();
		m_transform.forward = new Vector3(enemyPos.x, 0, enemyPos.z);
	}

	
	/// <summary>
	/// Stores the blocking state, which InflictDamageToMe reads to reduce damage, and starts or
	/// stops the block animation.
	/// </summary>
	public void SetBlock(bool v)
	{
		m_blocking = v;
		if (m_blocking)
			m_animation.Block();
		else
			m_animation.StopBlock();
	}
	#endregion

	#region Misc
	/// <summary>
	/// Refreshes the cached pause state from the GUI on every call.
	/// </summary>
	public bool IsPaused()
	{
		m_paused = m_GUIManager.IsPaused();
		return m_paused;
	}

	/// <summary>
	/// Records a killed enemy, or one that got away. RANGED kills count toward the gorilla tally,
	/// STEALER toward turtle and MELEE toward wolf. A miss resets both combo counters unless
	/// invincibility or god mode is on.
	/// </summary>
	public void IncrementCounter(EnemySurviveType enemyType, bool killed = true)
	{
		if (killed)
		{
			m_counter++;
			if (enemyType == EnemySurviveType.RANGED)
				m_nbGorillaKilled++;
			else if (enemyType == EnemySurviveType.STEALER)
				m_nbTurtleKilled++;
			else if (enemyType == EnemySurviveType.MELEE)
				m_nbWolfKilled++;
		}
		else
		{
			m_counterMiss++;
			if (!m_invincible && !m_godMode)
				ResetCombo();
		}
	}
	#endregion

	#region Score
	/// <summary>
	/// Adds value × current combo × combo factor. With combo 4, factor 3 and value 100 the award is
	/// 1200, and a kill at combo 0 scores nothing.
	/// </summary>
	public void UpdateScore(float value)
	{
		float pointsForMe = m_combo * m_comboFactor * value;
		if (pointsForMe > m_mostRewardedKill)
			m_mostRewardedKill = pointsForMe;
		m_score += pointsForMe;
	}

	/// <summary>
	/// Raises the combo. The combo sound plays once at 2, the best combo is tracked, and every 15th
	/// combo shows a random spree banner. The last step is a reward check against the new
	/// m_comboGUI.
	/// </summary>
	public void IncrementCombo()
	{
		m_combo++;
		if (m_combo == 2)
		{
			OSAudioSource GetCombo = Instantiate(m_audioSourcePrefab, transform.position, Quaternion.identity) as OSAudioSource;
			GetCombo.Play(m_getComboSound, m_volume2D * 0.75f, false);
		}
		m_comboGUI = m_combo;
		if (m_combo > m_bestCombo)
			m_bestCombo = m_combo;
		if (m_combo > 0 && m_combo % m_comboSpreeNotificationEvery == 0)
		{
			int notificationNumber = -1;
			// Re-rolls 0..6 until the index differs from the last one, so the same banner never
			// shows twice in a row.
			do
			{
				notificationNumber = Random.Range(0, 7);
			}
			while (notificationNumber == m_lastComboSpreeNotification);
			m_lastComboSpreeNotification = notificationNumber;
			m_GUIManager.ActivateComboSpreeNotification(notificationNumber);
		}
		m_GUIManager.ScaleComboBackground();
		UpgradeReward();
	}


	/// <summary>
	/// Zeroes both the scoring combo and the combo used for rewards and display.
	/// </summary>
	public void ResetCombo()
	{
		m_combo = 0;
		m_comboGUI = m_combo;
	}
	
	public float GetScore()
	{
		return m_score;
	}
	
	public int GetEnemiesKilled()
	{
		return m_counter;
	}

	public int GetEnemiesMissed()
	{
		return m_counterMiss;
	}
	
	public int GetCombo()
	{
		return m_combo;
	}
	

	public float GetComboFactor()
	{
		return m_comboFactor;
	}
	
	
	public int GetComboGUI()
	{
		return m_comboGUI;
	}
	
	/// <summary>
	/// Clears the displayed combo, and with it the reward milestone count. The lost-combo sound
	/// plays if more than 1 was shown.
	/// </summary>
	public void ResetComboGUI()
	{
		if (m_comboGUI > 1)
		{
			OSAudioSource GetComboLost = Instantiate(m_audioSourcePrefab, transform.position, Quaternion.identity) as OSAudioSource;
			GetComboLost.Play(m_looseComboSound, m_volume2D, false);
		}
		m_comboGUI = 0;
	}

	public int GetAttacksFailed()
	{
		return m_nbAttackFailed;
	}
	
	public int GetBestCombo()
	{
		return m_bestCombo;
	}


	public void IncrementNbAttacksFailed()
	{
		m_nbAttackFailed++;
	}
	
	public float GetMostRewardedKill()
	{
		return m_mostRewardedKill;
	}
	
	public int GetNumberOfAOEAttack()
	{
		return m_nbOfAOEAttack;
	}

	public int GetNumberOfDoubleAttack()
	{
		return m_nbOfDoubleAttack;
	}

	public int GetNumberOfEnergyBallAttack()
	{
		return m_nbOfEnergyBallAttack;
	}
		
	public void IncrementNbOfEnergyBallAttack()
	{
		m_nbOfEnergyBallAttack++;
	}

	/// <summary>
	/// Kills as a percentage of kills plus failed attacks. 30 kills and 10 failures give 75, and 0
	/// is returned when both are zero.
	/// </summary>
	public float GetAttackAccuracy()
	{
		int nbEnemies = m_counter + m_nbAttackFailed;
		if (nbEnemies == 0)
			return 0;
		return (m_counter / (float)nbEnemies) * 100;
	}

	/// <summary>
	/// Attempts (kills plus failures) minus the counted area, backward and energy-ball attacks,
	/// taken as the staff-attack count.
	/// </summary>
	public int GetNumberOfStaffAttack()
	{
		int nbEnemies = m_counter + m_nbAttackFailed;
		int nb = nbEnemies - m_nbOfAOEAttack - m_nbOfDoubleAttack - m_nbOfEnergyBallAttack;
		return nb;
	}
	#endregion

	#region Achievements
	
	/// <summary>
	/// Writes the stored best scores, achievement flags, kill counters and some game preference
	/// keys to the debug log.
	/// </summary>
	private void ShowAllStoredKeys()
	{
		string debug = "best score Hard: " + EncryptedPlayerPrefs.GetFloat(m_key_bestScoreHard) + "\n";
		debug += "best score Normal: " + EncryptedPlayerPrefs.GetFloat(m_key_bestScoreNormal) + "\n";
		Debug.Log(debug);
		
		string achievementString = "achievements: \n";
		achievementString += "100 Kills: " + EncryptedPlayerPrefs.GetString(m_key_achievement_100Kills) + "\n";
		achievementString += "250 Kills: " + EncryptedPlayerPrefs.GetString(m_key_achievement_250Kills) + "\n";
		achievementString += "500 Kills: " + EncryptedPlayerPrefs.GetString(m_key_achievement_500Kills) + "\n";
		achievementString += "\n";
		achievementString += "50 Combos: " + EncryptedPlayerPrefs.GetString(m_key_achievement_50Combo) + "\n";
		achievementString += "100 Combos: " + EncryptedPlayerPrefs.GetString(m_key_achievement_100Combo) + "\n";
		achievementString += "150 Combos: " + EncryptedPlayerPrefs.GetString(m_key_achievement_150Combo) + "\n";
		achievementString += "\n";
		achievementString += "No Reward1: " + EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward1) + "\n";
		achievementString += "No Reward2: " + EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward2) + "\n";
		achievementString += "No Reward3: " + EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward3) + "\n";
		achievementString += "No Reward4: " + EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward4) + "\n";
		achievementString += "No Reward5: " + EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward5) + "\n";
		achievementString += "\n";
		achievementString += "Gorilla fearless 1: " + EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess1) + "\n";
		achievementString += "Gorilla fearless 2: " + EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess2) + "\n";
		achievementString += "Gorilla fearless 3: " + EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess3) + "\n";
		achievementString += "\n";
		achievementString += "Tough Raccoon 1: " + EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon1) + "\n";
		achievementString += "Tough Raccoon 2: " + EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon2) + "\n";
		achievementString += "Tough Raccoon 3: " + EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon3) + "\n";
		achievementString += "\n";
		achievementString += "Wolves Assaassin: " + EncryptedPlayerPrefs.GetString(m_key_achievement_wolfAssassin) + "\n";
		achievementString += "Wolves counter: " + EncryptedPlayerPrefs.GetInt(m_key_achievement_wolfCounter) + "\n";
		achievementString += "Gorillas Killer: " + EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaKiller) + "\n";
		achievementString += "Gorillas counter: " + EncryptedPlayerPrefs.GetInt(m_key_achievement_gorillaCounter) + "\n";
		achievementString += "Turtles Eradicator: " + EncryptedPlayerPrefs.GetString(m_key_achievement_turtleEradicator) + "\n";
		achievementString += "Turtles counter: " + EncryptedPlayerPrefs.GetInt(m_key_achievement_turtleCounter) + "\n";

			
		Debug.Log(achievementString);
		
		string game = "Game prefs: \n";
		game += "Difficulty: " + EncryptedPlayerPrefs.GetString("Difficulty") + "\n";
		game += "Menu Rotate: " + EncryptedPlayerPrefs.GetInt("MenuRotate") + "\n";
		game += "Ads purchased: " + EncryptedPlayerPrefs.GetString("AdsPurchased") + "\n";
		game += "NewInstall: " + EncryptedPlayerPrefs.GetInt("NewInstall") + "\n";
		game += "Music: " + EncryptedPlayerPrefs.GetString("Music") + "\n";
		game += "Sounds: " + EncryptedPlayerPrefs.GetString("Sounds") + "\n";

		Debug.Log(game);
	}
	
	
	
	/// <summary>
	/// Puts the text on the achievement banner and slides it up. Its sound is muted unless the
	/// "Sounds" pref is "on". Any running move is stopped first, so a second call, even in the same
	/// frame, replaces the text and restarts the slide.
	/// </summary>
	private void ShowAchievementNotification(string achievement)
	{
		m_achievementGUIText.text = achievement;
		m_achievementNotification.SetActiveRecursively(true);
		if (EncryptedPlayerPrefs.GetString("Sounds") == "on")
			m_achievementGUITexture.audio.mute = false;
		else
			m_achievementGUITexture.audio.mute = true;
		iTween.Stop(m_achievementNotification, "move");
		// iTween calls AchievementNotificationShown on this object by name when the move ends, so
		// renaming that method breaks the chain.
		iTween.MoveTo(m_achievementNotification, iTween.Hash("y", 0, "time", m_rewardNotificationTimeIn, "delay", 0.0f, "easetype", m_rewardNotificationEaseType, "oncomplete", "AchievementNotificationShown", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// After the configured delay, fades the banner out. When the fade ends, iTween calls
	/// AchievementNotificationHidden by name.
	/// </summary>
	private void AchievementNotificationShown()
	{
		iTween.FadeTo(m_achievementNotification.gameObject, iTween.Hash("amount", 0.0f, "time", m_rewardNotificationTimeOut, "delay", m_rewardNotificationDelay, "easetype", m_rewardNotificationEaseType, "oncomplete", "AchievementNotificationHidden", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Hides the banner and returns it below the screen. Alpha is restored instantly so the next
	/// banner starts fully visible.
	/// </summary>
	private void AchievementNotificationHidden()
	{
		m_achievementNotification.SetActiveRecursively(false);
		m_achievementNotification.transform.position = new Vector3(0.0f, -0.2f, 1.0f);
		iTween.FadeTo(m_achievementNotification.gameObject, iTween.Hash("amount", 1.0f, "time", 0));
	}
	
	/// <summary>
	/// Cancels a visible banner at once and returns it to the same state
	/// AchievementNotificationHidden leaves.
	/// </summary>
	public void DeactivateAchievementNotification()
	{
		if (m_achievementNotification.active)
		{
			iTween.Stop(m_achievementNotification, "move");
			m_achievementNotification.transform.position = new Vector3(0.0f, -0.2f, 1.0f);
			m_achievementNotification.SetActiveRecursively(false);
			iTween.FadeTo(m_achievementNotification.gameObject, iTween.Hash("amount", 1.0f, "time", 0));
		}
	}
	
	
	/// <summary>
	/// Called each unpaused frame. Each check shows a banner and stores "done" only when a flag is
	/// not yet set, so each achievement's banner appears only once while its key stays "done".
	/// </summary>
	private void CheckForAchievements()
	{
		CheckForNewHighScore();
		InGameAchievedKills();
		InGameAchievedCombo();
		InGameAchievedNoReward();
		InGameAchievedNoKilling();
		InGameAchievedMissed();
	}


	/// <summary>
	/// Shows the new-high-score banner the first time this run's score passes the stored best for
	/// the current difficulty. Any difficulty other than "Hard" uses the normal key. With no stored
	/// score yet, it never fires.
	/// </summary>
	private void CheckForNewHighScore()
	{
		if (m_usePlayerPrefs && !m_beatHighScore)
		{
			if (m_GUIManager.GetDifficulty() == "Hard")
			{
				if (EncryptedPlayerPrefs.HasKey(m_key_bestScoreHard))
				{
					float bestScore = EncryptedPlayerPrefs.GetFloat(m_key_bestScoreHard);
					if (bestScore < m_score)
					{
						m_GUIManager.ActivateNewHighScoreNotification();
						m_beatHighScore = true;
					}
				}
			}
			else
			{
				if (EncryptedPlayerPrefs.HasKey(m_key_bestScoreNormal))
				{
					float bestScore = EncryptedPlayerPrefs.GetFloat(m_key_bestScoreNormal);
					if (bestScore < m_score)
					{
						m_GUIManager.ActivateNewHighScoreNotification();
						m_beatHighScore = true;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// End-of-run step. The local best is saved first, so UpdateScoreAndAchievements reads and
	/// reports the updated value. Each Achieved method then stores its flags and unlocks them
	/// online for a logged-in user.
	/// </summary>
	public void SetAchievements()
	{
		StoreLocalBestScore();
		UpdateScoreAndAchievements();
		AchievedKills();
		AchievedCombo();
		AchievedNoReward();
		AchievedNoKilling();
		AchievedMissed();
	}
	
	
	
	/// <summary>
	/// Stores this run's score as the best for the current difficulty when no best exists yet or
	/// the score beats it.
	/// </summary>
	private void StoreLocalBestScore()
	{
		if (m_usePlayerPrefs)
		{
			if (m_GUIManager.GetDifficulty() == "Hard")
			{
				if (EncryptedPlayerPrefs.HasKey(m_key_bestScoreHard))
				{
					float bestScore = EncryptedPlayerPrefs.GetFloat(m_key_bestScoreHard);
					if (bestScore < m_score)
						EncryptedPlayerPrefs.SetFloat(m_key_bestScoreHard, m_score);
				}
				else
					EncryptedPlayerPrefs.SetFloat(m_key_bestScoreHard, m_score);
			}
			else
			{
				if (EncryptedPlayerPrefs.HasKey(m_key_bestScoreNormal))
				{
					float bestScore = EncryptedPlayerPrefs.GetFloat(m_key_bestScoreNormal);
					if (bestScore < m_score)
						EncryptedPlayerPrefs.SetFloat(m_key_bestScoreNormal, m_score);
				}
				else
					EncryptedPlayerPrefs.SetFloat(m_key_bestScoreNormal, m_score);
			}
		}
	}



	/// <summary>
	/// Per-frame banner check for 100, 250 and 500 kills in this run. Each tier sits inside the one
	/// below. The long-term type achievements add the persisted counters to this run's tallies.
	/// </summary>
	private void InGameAchievedKills()
	{
		if (m_usePlayerPrefs)
		{
			if (m_counter >= 100)
			{
				if (EncryptedPlayerPrefs.GetString(m_key_achievement_100Kills) != "done")
				{
					ShowAchievementNotification("Achieved: Raccoon Revenue \t 15pts.");
					EncryptedPlayerPrefs.SetString(m_key_achievement_100Kills, "done");
				}
				if (m_counter >= 250)
				{
					if (EncryptedPlayerPrefs.GetString(m_key_achievement_250Kills) != "done")
					{
						ShowAchievementNotification("Achieved: Ninja Mayham \t 30pts");
						EncryptedPlayerPrefs.SetString(m_key_achievement_250Kills, "done");
					}
					if (m_counter >= 500)
					{
						if (EncryptedPlayerPrefs.GetString(m_key_achievement_500Kills) != "done")
						{
							ShowAchievementNotification("Achieved: Samurai Massacre \t 50pts");
							EncryptedPlayerPrefs.SetString(m_key_achievement_500Kills, "done");
						}
					}
				}
			}
			
			// For example, 980 stored wolves plus 25 this run gives 1005, which passes 1000.
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_wolfAssassin) != "done" && m_wolvesKilled + m_nbWolfKilled >= 1000)
			{
				ShowAchievementNotification("Achieved: Wolves Assassin \t 30pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_wolfAssassin, "done");
			}
	
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaKiller) != "done" && m_gorillasKilled + m_nbGorillaKilled >= 100)
			{
				ShowAchievementNotification("Achieved: Gorilla Killer \t 30pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaKiller, "done");
			}
	
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_turtleEradicator) != "done" && m_turtlesKilled + m_nbTurtleKilled >= 100)
			{
				ShowAchievementNotification("Achieved: Turtle Eradicator \t 30pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_turtleEradicator, "done");
			}
		}
	}
				
	
	/// <summary>
	/// At the end of a run, stores and unlocks the kill tiers. For each long-term type achievement,
	/// either the achievement is stored and unlocked or the combined counter is saved so the next
	/// run continues from it.
	/// </summary>
	private void AchievedKills()
	{
		if (m_counter >= 100)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_100Kills, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(achievement100killsId);
			if (m_counter >= 250)
			{
				if (m_usePlayerPrefs)
					EncryptedPlayerPrefs.SetString(m_key_achievement_250Kills, "done");
				if (OpenFeintController.IsUserLoggedIn())
					OpenFeintController.UnlockAchievement(achievement250killsId);
				if (m_counter >= 500)
				{
					if (m_usePlayerPrefs)
						EncryptedPlayerPrefs.SetString(m_key_achievement_500Kills, "done");
					if (OpenFeintController.IsUserLoggedIn())
						OpenFeintController.UnlockAchievement(achievement500killsId);
				}
			}
		}
		
		if (m_wolvesKilled + m_nbWolfKilled >= 1000)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_wolfAssassin, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(wolfAssassin);
		}
		else
		{
			// Below the threshold the combined total is written back. Start reloads it next run.
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetInt(m_key_achievement_wolfCounter, m_wolvesKilled + m_nbWolfKilled);
		}
		
		if (m_gorillasKilled + m_nbGorillaKilled >= 100)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaKiller, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(gorillaKiller);
		}
		else
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetInt(m_key_achievement_gorillaCounter, m_gorillasKilled + m_nbGorillaKilled);
		}
		
		if (m_turtlesKilled + m_nbTurtleKilled >= 100)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_turtleEradicator, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(turtleEradicator);
		}
		else
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetInt(m_key_achievement_turtleCounter, m_turtlesKilled + m_nbTurtleKilled);
		}
	}


	/// <summary>
	/// Per-frame banner check for best combos of 50, 100 and 150. Each tier is checked only once
	/// the lower one is reached.
	/// </summary>
	private void InGameAchievedCombo()
	{
		if (m_usePlayerPrefs && m_bestCombo >= 50)
		{
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_50Combo) != "done")
			{
				ShowAchievementNotification("Achieved: Combo Kid \t 10pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_50Combo, "done");
			}
			if (m_bestCombo >= 100)
			{
				if (EncryptedPlayerPrefs.GetString(m_key_achievement_100Combo) != "done")
				{
					ShowAchievementNotification("Achieved: Combo Warrior \t 20pts");
					EncryptedPlayerPrefs.SetString(m_key_achievement_100Combo, "done");
				}
				if (m_bestCombo >= 150)
				{
					if (EncryptedPlayerPrefs.GetString(m_key_achievement_150Combo) != "done")
					{
						ShowAchievementNotification("Achieved: Combo Master \t 30pts");
						EncryptedPlayerPrefs.SetString(m_key_achievement_150Combo, "done");
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// At the end of a run, stores and unlocks the combo tiers for the best combo reached.
	/// </summary>
	private void AchievedCombo()
	{
		if (m_bestCombo >= 50)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_50Combo, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(achievement50comboId);
			if (m_bestCombo >= 100)
			{
				if (m_usePlayerPrefs)
					EncryptedPlayerPrefs.SetString(m_key_achievement_100Combo, "done");
				if (OpenFeintController.IsUserLoggedIn())
					OpenFeintController.UnlockAchievement(achievement100comboId);
				if (m_bestCombo >= 150)
				{
					if (m_usePlayerPrefs)
						EncryptedPlayerPrefs.SetString(m_key_achievement_150Combo, "done");
					if (OpenFeintController.IsUserLoggedIn())
						OpenFeintController.UnlockAchievement(achievement150comboId);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Per-frame banner check for scores of 25,000 up to 300,000 reached without spending any
	/// reward this run. A single UseReward call rules them all out.
	/// </summary>
	private void InGameAchievedNoReward()
	{
		if (m_usePlayerPrefs && m_nbRewardUsed == 0 && m_score >= 25000)
		{
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward1) != "done")
			{
				ShowAchievementNotification("Achieved: Fearless student \t 15pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward1, "done");
			}
			if (m_score >= 50000)
			{
				if (EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward2) != "done")
				{
					ShowAchievementNotification("Achieved: Fearless apprentice \t 30pts");
					EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward2, "done");
				}
				if (m_score >= 100000)
				{
					if (EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward3) != "done")
					{
						ShowAchievementNotification("Achieved: Fearless sensai \t 45pts");
						EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward3, "done");
					}
					if (m_score >= 150000)
					{
						if (EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward4) != "done")
						{
							ShowAchievementNotification("Achieved: Fearless champion \t 60pts");
							EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward4, "done");
						}
						if (m_score >= 300000)
						{
							if (EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward5) != "done")
							{
								ShowAchievementNotification("Achieved: Fearless legend \t 75pts");
								EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward5, "done");
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// At the end of a run, stores and unlocks the no-reward score tiers under the same conditions
	/// as the per-frame check.
	/// </summary>
	private void AchievedNoReward()
	{
		if (m_nbRewardUsed == 0 && m_score >= 25000)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward1, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(achievementNoReward1);
			if (m_score >= 50000)
			{
				if (m_usePlayerPrefs)
					EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward2, "done");
				if (OpenFeintController.IsUserLoggedIn())
					OpenFeintController.UnlockAchievement(achievementNoReward2);
				if (m_score >= 100000)
				{
					if (m_usePlayerPrefs)
						EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward3, "done");
					if (OpenFeintController.IsUserLoggedIn())
						OpenFeintController.UnlockAchievement(achievementNoReward3);
					if (m_score >= 150000)
					{
						if (m_usePlayerPrefs)
							EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward4, "done");
						if (OpenFeintController.IsUserLoggedIn())
							OpenFeintController.UnlockAchievement(achievementNoReward4);
						if (m_score >= 300000)
						{
							if (m_usePlayerPrefs)
								EncryptedPlayerPrefs.SetString(m_key_achievement_NoReward5, "done");
							if (OpenFeintController.IsUserLoggedIn())
								OpenFeintController.UnlockAchievement(achievementNoReward5);
						}
					}
				}
			}
		}
	}
				
	
	
	/// <summary>
	/// Per-frame banner check for scores of 3,000, 5,000 and 10,000 reached with no RANGED kills
	/// this run.
	/// </summary>
	private void InGameAchievedNoKilling()
	{
		if (m_usePlayerPrefs && m_nbGorillaKilled == 0 && m_score >= 3000)
		{
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess1) != "done")
			{
				ShowAchievementNotification("Achieved: Primate \t 5pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess1, "done");
			}
			if (m_score >= 5000)
			{
				if (EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess2) != "done")
				{
					ShowAchievementNotification("Achieved: Primation \t 10pts");
					EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess2, "done");
				}
				if (m_score >= 10000)
				{
					if (EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess3) != "done")
					{
						ShowAchievementNotification("Achieved: Lack of monkey \t 20pts");
						EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess3, "done");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// At the end of a run, stores and unlocks the no-gorilla score tiers.
	/// </summary>
	private void AchievedNoKilling()
	{
		if (m_nbGorillaKilled == 0 && m_score >= 3000)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess1, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(gorillaNoFear1);
			if (m_score >= 5000)
			{
				if (m_usePlayerPrefs)
					EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess2, "done");
				if (OpenFeintController.IsUserLoggedIn())
					OpenFeintController.UnlockAchievement(gorillaNoFear2);
				if (m_score >= 10000)
				{
					if (m_usePlayerPrefs)
						EncryptedPlayerPrefs.SetString(m_key_achievement_gorillaFearLess3, "done");
					if (OpenFeintController.IsUserLoggedIn())
						OpenFeintController.UnlockAchievement(gorillaNoFear3);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Per-frame banner check for 5, 10 and 15 enemies that got away in this run.
	/// </summary>
	private void InGameAchievedMissed()
	{
		if (m_usePlayerPrefs && m_counterMiss >= 5)
		{
			if (EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon1) != "done")
			{
				ShowAchievementNotification("Achieved: Survival of the Ninja \t 5pts");
				EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon1, "done");
			}
			if (m_counterMiss >= 10)
			{
				if (EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon2) != "done")
				{
					ShowAchievementNotification("Achieved: Survival of the Ninja \t 10pts");
					EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon2, "done");
				}
				if (m_counterMiss >= 15)
				{
					if (EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon3) != "done")
					{
						ShowAchievementNotification("Achieved:Survival of the Raccoon \t 15pts");
						EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon3, "done");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// At the end of a run, stores and unlocks the tiers for enemies that got away.
	/// </summary>
	private void AchievedMissed()
	{
		if (m_counterMiss >= 5)
		{
			if (m_usePlayerPrefs)
				EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon1, "done");
			if (OpenFeintController.IsUserLoggedIn())
				OpenFeintController.UnlockAchievement(toughRaccoon1);
			if (m_counterMiss >= 10)
			{
				if (m_usePlayerPrefs)
					EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon2, "done");
				if (OpenFeintController.IsUserLoggedIn())
					OpenFeintController.UnlockAchievement(toughRaccoon2);
				if (m_counterMiss >= 15)
				{
					if (m_usePlayerPrefs)
						EncryptedPlayerPrefs.SetString(m_key_achievement_toughRaccoon3, "done");
					if (OpenFeintController.IsUserLoggedIn())
						OpenFeintController.UnlockAchievement(toughRaccoon3);
				}
			}
		}
	}


	/// <summary>
	/// Reads every stored best score and achievement flag, then syncs them to OpenFeintController
	/// when a user is logged in and prefs are in use. Flags earned in earlier runs are unlocked
	/// again on each call.
	/// </summary>
	public void UpdateScoreAndAchievements()
	{
		// The float best scores are truncated to whole numbers for the leaderboard.
		long player_storedBestScoreHard = (long)EncryptedPlayerPrefs.GetFloat(m_key_bestScoreHard);
		long player_storedBestScoreNormal = (long)EncryptedPlayerPrefs.GetFloat(m_key_bestScoreNormal);
		string player_storedScoreAchievement100Kills = EncryptedPlayerPrefs.GetString(m_key_achievement_100Kills);
		string player_storedScoreAchievement250Kills = EncryptedPlayerPrefs.GetString(m_key_achievement_250Kills);
		string player_storedScoreAchievement500Kills = EncryptedPlayerPrefs.GetString(m_key_achievement_500Kills);
		string player_storedAchievement50Combo = EncryptedPlayerPrefs.GetString(m_key_achievement_50Combo);
		string player_storedAchievement100Combo = EncryptedPlayerPrefs.GetString(m_key_achievement_100Combo);
		string player_storedAchievement150Combo = EncryptedPlayerPrefs.GetString(m_key_achievement_150Combo);
		string player_storedAchievementNoReward1 = EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward1);
		string player_storedAchievementNoReward2 = EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward2);
		string player_storedAchievementNoReward3 = EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward3);
		string player_storedAchievementNoReward4 = EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward4);
		string player_storedAchievementNoReward5 = EncryptedPlayerPrefs.GetString(m_key_achievement_NoReward5);
		string player_storedAchievementGorillaFearLess1 = EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess1);
		string player_storedAchievementGorillaFearLess2 = EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess2);
		string player_storedAchievementGorillaFearLess3 = EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaFearLess3);
		string player_storedAchievementToughRaccoon1 = EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon1);
		string player_storedAchievementToughRaccoon2 = EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon2);
		string player_storedAchievementToughRaccoon3 = EncryptedPlayerPrefs.GetString(m_key_achievement_toughRaccoon3);
		string player_storedAchievementWolfAssassin = EncryptedPlayerPrefs.GetString(m_key_achievement_wolfAssassin);
		string player_storedAchievementGorillaKiller = EncryptedPlayerPrefs.GetString(m_key_achievement_gorillaKiller);
		string player_storedAchievementTurtleEradicator = EncryptedPlayerPrefs.GetString(m_key_achievement_turtleEradicator);
		
		if (OpenFeintController.IsUserLoggedIn() && m_usePlayerPrefs)
		{
			OpenFeintController.Score leaderboardHardScore = OpenFeintController.GetUserScore(m_androidLeaderBoardHardId);
			OpenFeintController.Score leaderboardNormalScore = OpenFeintController.GetUserScore(m_androidLeaderBoardNormalId);
			// A stored best is reported when it beats the leaderboard's score, or whenever that
			// score failed to load.
			if (leaderboardHardScore.m_isSuccessfullyLoaded)
			{
				if (player_storedBestScoreHard > leaderboardHardScore.m_score)
					OpenFeintController.ReportScore(m_androidLeaderBoardHardId, player_storedBestScoreHard);
			}
			else
				OpenFeintController.ReportScore(m_androidLeaderBoardHardId, player_storedBestScoreHard);
			
			if (leaderboardNormalScore.m_isSuccessfullyLoaded)
			{
				if (player_storedBestScoreNormal > leaderboardNormalScore.m_score)
					OpenFeintController.ReportScore(m_androidLeaderBoardNormalId, player_storedBestScoreNormal);
			}
			else
				OpenFeintController.ReportScore(m_androidLeaderBoardNormalId, player_storedBestScoreNormal);
			
			// Each stored "done" flag unlocks its matching online id.
			if (player_storedScoreAchievement100Kills == "done")
				OpenFeintController.UnlockAchievement(achievement100killsId);
			if (player_storedScoreAchievement250Kills == "done")
				OpenFeintController.UnlockAchievement(achievement250killsId);
			if (player_storedScoreAchievement500Kills == "done")
				OpenFeintController.UnlockAchievement(achievement500killsId);
			if (player_storedAchievement50Combo == "done")
				OpenFeintController.UnlockAchievement(achievement50comboId);
			if (player_storedAchievement100Combo == "done")
				OpenFeintController.UnlockAchievement(achievement100comboId);
			if (player_storedAchievement150Combo == "done")
				OpenFeintController.UnlockAchievement(achievement150comboId);
			if (player_storedAchievementNoReward1 == "done")
				OpenFeintController.UnlockAchievement(achievementNoReward1);
			if (player_storedAchievementNoReward2 == "done")
				OpenFeintController.UnlockAchievement(achievementNoReward2);
			if (player_storedAchievementNoReward3 == "done")
				OpenFeintController.UnlockAchievement(achievementNoReward3);
			if (player_storedAchievementNoReward4 == "done")
				OpenFeintController.UnlockAchievement(achievementNoReward4);
			if (player_storedAchievementNoReward5 == "done")
				OpenFeintController.UnlockAchievement(achievementNoReward5);
			if (player_storedAchievementGorillaFearLess1 == "done")
				OpenFeintController.UnlockAchievement(gorillaNoFear1);
			if (player_storedAchievementGorillaFearLess2 == "done")
				OpenFeintController.UnlockAchievement(gorillaNoFear2);
			if (player_storedAchievementGorillaFearLess3 == "done")
				OpenFeintController.UnlockAchievement(gorillaNoFear3);
			if (player_storedAchievementToughRaccoon1 == "done")
				OpenFeintController.UnlockAchievement(toughRaccoon1);
			if (player_storedAchievementToughRaccoon2 == "done")
				OpenFeintController.UnlockAchievement(toughRaccoon2);
			if (player_storedAchievementToughRaccoon3 == "done")
				OpenFeintController.UnlockAchievement(toughRaccoon3);
			if (player_storedAchievementWolfAssassin == "done")
				OpenFeintController.UnlockAchievement(wolfAssassin);
			if (player_storedAchievementGorillaKiller == "done")
				OpenFeintController.UnlockAchievement(gorillaKiller);
			if (player_storedAchievementTurtleEradicator == "done")
				OpenFeintController.UnlockAchievement(turtleEradicator);
		}
	}
	
	#endregion
}
