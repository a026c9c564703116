/*
 * Paces enemy spawning for a survival mode and makes it harder as the spawn count grows. Each
 * frame ScheduledSpawn holds off while the game is paused or during player killing sprees, AOE
 * attacks or special attacks. Otherwise it either releases timed waves through SpawnEnemies or,
 * during a circle round, spawns a melee enemy every frame. Each SpawnEnemy call raises
 * m_enemySpawned, and that count then decides enemy types, speed and rate increases, circle-round
 * scheduling and ad timing. Code that changes the count through the public increment and decrement
 * methods therefore shifts all of these thresholds.
 */
using UnityEngine;

public enum EnemySurviveType
{
	MELEE,
	RANGED,
	STEALER
}

public class SpawnerManager : MonoBehaviour 
{
	public float m_spawnEvery = 5.0f;
	public float m_spawnSpeedInc = 0.25f;
	public float m_spawnEveryMinLimit = 1.0f;
	public int m_increaseSpawnEvery = 10;

	public int m_attackSpeedIncEvery = 50;
	public float m_initialAttackSpeed = 1.0f;
	public float m_enemyMaxAttackSpeed = 3.0f;
	public float m_enemyAttackSpeedInc = 0.25f;

	public float m_initialEnemySpeed = 5.0f;
	public float m_enemySpeedInc = 0.25f;
	public float m_increaseSpeedEvery = 10.0f;

	public int m_rangedEnemyEvery = 25;
	public int m_stealerEnemyEvery = 15;

	public int m_increasePercentEvery = 10;
	/// <summary>
	/// SpawnEnemies compares Random.value against this threshold, so lowering it makes the
	/// extra-enemy branch more likely. IncreasePercentages stops lowering it once it is no longer
	/// above 0.40.
	/// </summary>
	public float m_percentOne = 0.80f;
	public float m_percentIncreasement = 0.05f;

	public int m_circleRoundEvery = 50;
	private float m_percentToWaitCircle = 0.8f;
	/// <summary>
	/// A round lasts 17.5 s. Melee enemies only start once the timer drops below 17.5 * 0.8 = 14 s,
	/// which is 3.5 s in.
	/// </summary>
	private float m_circleRoundTimerLength = 17.5f;
	private float m_meleeThresholdCircleRound = 15.0f;

	private int m_extraEnemyEvery = 150;

	public AdDisplayer m_adDisplayer;
	public AdEventListener m_adEventListener;

	public Player m_player;
	public GUIManager m_GUIManager;

	private int m_nextCircleRound = 0;
	private bool m_circleRound;
	private float m_circleRoundTimer;

	// Gestion spawns
	public Transform[] m_spawners;
	public Transform m_ennemiesParent;

	private float m_spawnTimer;
	private int m_enemySpawned;
	private int m_lastSpawnerId;

	private int m_nbSpawners;

	public EnemySurvive m_meleeEnemy;
	public EnemySurvive m_rangedEnemy;
	public EnemySurvive m_stealerEnemy;

	private int m_numberOfExtraEnemies;

	private bool m_displayAds = true;
	private int m_nextAdAt = 0;

	private string m_key_adsPurchased = "AdsPurchased";

	private int m_enemyIncreaseByRound = 5;
	private int m_circleRoundNumber = 0;

	// Use this for initialization
	void Awake() 
	{
		// Garder une trace du spawner d'avant
		m_lastSpawnerId = Random.Range(0, 8);
		m_nbSpawners = m_spawners.Length;

		float diffModif = 1.0f;
		// The keys are filled only if still null, and this must happen before the first GetString
		// below.
		if(EncryptedPlayerPrefs.keys == null)
		{
			EncryptedPlayerPrefs.keys = new string[5];
			EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
			EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
			EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
			EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
			EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		}
		// Hard triples the initial speeds and any other value multiplies them by 1.5. For example,
		// a run speed of 5.0 becomes 15 or 7.5.
		string difficulty = EncryptedPlayerPrefs.GetString("Difficulty", "Normal");
		if(difficulty == "Hard")
		{
			diffModif = 3.0f;
		}
		else
		{
			diffModif = 1.5f;
		}

		m_initialEnemySpeed *= diffModif;
		m_initialAttackSpeed *= diffModif;

		// The first circle round starts at spawn 50 (round number 1), and the first ad comes 9
		// spawns later, at 59.
		m_nextCircleRound = m_circleRoundEvery;
		m_circleRoundNumber++;

		if(m_displayAds)
		{
			m_nextAdAt = m_nextCircleRound + 9;
		}
	}

	void Start()
	{
		if(EncryptedPlayerPrefs.HasKey(m_key_adsPurchased) && EncryptedPlayerPrefs.GetString(m_key_adsPurchased) == "purchased")
		{
			m_displayAds = false;
			m_adDisplayer.enabled = false;
			m_adEventListener.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		ScheduledSpawn();
	}

	private void ScheduledSpawn()
	{
		// While any of these holds, both the spawn timer and the circle-round timer stay frozen.
		if(m_GUIManager.IsPaused() || m_player.IsOnAKillingSpree() 
		   || m_player.WillAOEAttack() || m_player.IsPerformingSpecialAttack())
		{
			return;
		}

		m_spawnTimer += Time.deltaTime;

		if(m_circleRoundTimer > 0)
		{
			m_circleRoundTimer -= Time.deltaTime;
		}
		else
		{
			m_circleRound = false;
		}
		
		// Faire spawn des meleeEnemies en continue
		if(m_circleRound && m_circleRoundTimer < m_circleRoundTimerLength * m_percentToWaitCircle)
		{
			SpawnEnemy(EnemySurviveType.MELEE);
		}
		else if(m_spawnTimer > m_spawnEvery && !m_circleRound && m_circleRoundTimer <= 0)
		{
			m_spawnTimer = 0.0f;
			SpawnEnemies();
		}
	}

	private void SpawnEnemies()
	{
		EnemySurviveType currentEnemy = GetEnemyTypeToSpawn();
		
		float currentPercent = Random.value;
		
		// Above the threshold, the wave is the first enemy plus either the extra enemies or one
		// more. Otherwise it is the first enemy plus the extras only. Each spawn is guarded by the
		// timer because a spawn inside this wave can start a circle round, and that cancels the
		// rest of the wave.
		if(currentPercent > m_percentOne)
		{
			// spawn juste le br
			if(m_circleRoundTimer <= 0)
			{
				SpawnEnemy(currentEnemy);
			}
			
			if(m_numberOfExtraEnemies > 0)
			{
				for(int i=0; i<m_numberOfExtraEnemies; i++)
				{
					if(m_circleRoundTimer <= 0)
					{
						// The type is picked again for each enemy because the count changes after
						// every spawn.
						SpawnEnemy(GetEnemyTypeToSpawn());
					}
				}
			}
			else
			{
				if(m_circleRoundTimer <= 0)
				{
					SpawnEnemy(GetEnemyTypeToSpawn());
				}
			}
		}
		else
		{
			// spawn un br et un méchant
			if(m_circleRoundTimer <= 0)
			{
				SpawnEnemy(currentEnemy);
			}
			
			if(m_numberOfExtraEnemies > 0)
			{
				for(int i=0; i<m_numberOfExtraEnemies; i++)
				{
					if(m_circleRoundTimer <= 0)
					{
						SpawnEnemy(GetEnemyTypeToSpawn());
					}
				}
			}
		}
	}

	private void SpawnEnemy (EnemySurviveType enemyType)
	{
		// A dead player gets no spawns, and no counter advances.
		if(m_player.IsDead())
		{
			return;
		}

		m_enemySpawned++;
		m_lastSpawnerId++;
		// The spawners are used round-robin. With 4 spawners and a previous id of 6, the next
		// spawn uses index 7 % 4 = 3.
		Transform spawner = m_spawners[m_lastSpawnerId % m_nbSpawners];
		
		EnemySurvive enemy;
		
		// Shifts the enemy along the spawner's forward axis by (count % 5) times a random value in
		// [-1, 1], up to 4 units. Every count that is a multiple of 5 spawns exactly on the
		// spawner.
		Vector3 spawnPos = spawner.position + (spawner.forward * ((m_enemySpawned % 5) * Random.Range(-1.0f, 1.0f)));
		
		if(enemyType == EnemySurviveType.MELEE)
		{
			enemy = Instantiate(m_meleeEnemy, spawnPos, Quaternion.identity) as EnemySurvive;
		}
		else if(enemyType == EnemySurviveType.RANGED)
		{
			enemy = Instantiate(m_rangedEnemy, spawnPos, Quaternion.identity) as EnemySurvive;
		}
		else
		{
			enemy = Instantiate(m_stealerEnemy, spawnPos, Quaternion.identity) as EnemySurvive;
		}
		enemy.transform.parent = m_ennemiesParent;
		// Circle-round enemies get a longer preparation time: 1–2 s plus count % 8, so they arrive
		// staggered by up to 7 more seconds.
		if(m_circleRound)
		{
			enemy.SetMeleeThreshold(m_meleeThresholdCircleRound);
			enemy.SetPreparationTime(Random.Range(1.0f, 2.0f) + m_enemySpawned % 8);
		}
		
		enemy.SetRunSpeed(m_initialEnemySpeed);
		enemy.SetAttackSpeed(m_initialAttackSpeed);
		enemy.SetGUIManager(m_GUIManager);
		enemy.SetPlayer(m_player);
		
		// These calls run after the count has gone up, so the thresholds apply to the new count.
		// The increased speeds only affect later enemies.
		IncreaseFunctions();
		CheckForCircleRoundTime();
		CheckForAdToDisplay();
	}

	private EnemySurviveType GetEnemyTypeToSpawn()
	{
		// Ranged wins when both multiples match: count 75 fits both 25 and 15, so it gives RANGED.
		// A count of 0 always gives MELEE.
		if((m_enemySpawned % m_rangedEnemyEvery == 0) && m_enemySpawned > 0)
		{
			return EnemySurviveType.RANGED;
		}
		else if((m_enemySpawned % m_stealerEnemyEvery == 0) && m_enemySpawned > 0)
		{
			return EnemySurviveType.STEALER;
		}
	
		return EnemySurviveType.MELEE;
	}

	private void CheckForCircleRoundTime()
	{
		// This matches only the exact count.
		if(m_enemySpawned == m_nextCircleRound)
		{
			m_circleRound = true;
			m_circleRoundTimer = m_circleRoundTimerLength;
		}

		if(m_circleRound && m_enemySpawned - 8 == m_nextCircleRound)
		{
			m_circleRound = false;
			m_circleRoundNumber++;
			EncryptedPlayerPrefs.SetString("FirstTime", "no");
			// The gap grows by 5 each round. After round 1 the next round is at 50*2 + 1*5 = 105,
			// and after round 2 it is at 150 + 10 = 160.
			m_nextCircleRound = (m_circleRoundEvery * m_circleRoundNumber) + ((m_circleRoundNumber - 1) * m_enemyIncreaseByRound);
			m_GUIManager.ActivateCircleRoundNotification();
		}

	}

	private void CheckForAdToDisplay()
	{

		if(m_displayAds && m_enemySpawned == m_nextAdAt)
		{
			// Schedules the next ad before any early return. At spawn 59 the next round is at 105,
			// so the next ad is at 114.
			m_nextAdAt = m_nextCircleRound + 9;

			if(EncryptedPlayerPrefs.HasKey(m_key_adsPurchased) && EncryptedPlayerPrefs.GetString(m_key_adsPurchased) == "purchased")
			{
				m_displayAds = false;
				return;
			}

			m_adEventListener.enabled = true;
			m_adDisplayer.enabled = true;
			m_adDisplayer.DisplayAdNow();
		}
	}

	private void IncreaseFunctions()
	{
		IncreaseSpawningRate();
		IncreaseSpeed();
		IncreasePercentages();
		IncreaseAttackSpeed();
		IncreaseNumberEnemiesSpawned();
	}

	private void IncreasePercentages()
	{
		if(m_enemySpawned % m_increasePercentEvery == 0 && m_enemySpawned > 0)
		{
			// With 0.05 steps from 0.80, the threshold gets down to about 0.40 after eight steps,
			// which is 80 spawns.
			if(m_percentOne > 0.40f)
			{
				m_percentOne -= m_percentIncreasement;
			}
		}
	}

	private void IncreaseSpawningRate()
	{
		// Takes 5.0 down by 0.25 every 10 spawns. Once the interval is no longer above 1.0, it
		// stops shrinking.
		if(m_spawnEvery > m_spawnEveryMinLimit)
		{
			if(m_enemySpawned % m_increaseSpawnEvery == 0)
			{
				m_spawnEvery -= m_spawnSpeedInc;
			}
		}
	}

	private void IncreaseSpeed()
	{
		// This increase has no cap, so run speed keeps growing by 0.25 every 10 spawns.
		if(m_enemySpawned % m_increaseSpeedEvery == 0)
		{
			m_initialEnemySpeed += m_enemySpeedInc;
		}
	}

	private void IncreaseAttackSpeed()
	{
		if(m_enemySpawned % m_attackSpeedIncEvery == 0 && m_enemySpawned > 0)
		{
			m_initialAttackSpeed += m_enemyAttackSpeedInc;

			if(m_initialAttackSpeed > m_enemyMaxAttackSpeed)
			{
				// Clamped so attack speed never goes past the maximum.
				m_initialAttackSpeed = m_enemyMaxAttackSpeed;
			}
		}
	}

	private void IncreaseNumberEnemiesSpawned()
	{
		if(m_enemySpawned % m_extraEnemyEvery == 0 && m_enemySpawned > 0)
		{
			// Adds one extra enemy per wave every 150 spawns, with a cap of 3.
			if(m_numberOfExtraEnemies < 3)
			{
				m_numberOfExtraEnemies++;
			}
		}
	}

	// Getters and Setters
	public int GetEnemiesSpawned()
	{
		return m_enemySpawned;
	}

	public void DecrementEnemiesSpawned()
	{
		m_enemySpawned--;
	}

	public void IncrementEnemiesSpawned()
	{
		m_enemySpawned++;
	}
}
