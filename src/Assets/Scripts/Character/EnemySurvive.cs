/*
 * Drives one enemy that heads toward the world origin and attacks in one of three ways chosen by
 * m_type: melee charge, thrown energy ball, or an energy-draining lightning stream. Each frame
 * Update reads a phase string from m_animation and dispatches to Run, PrepareAttack, Attack, Die,
 * DeathBall, Disappear or Victory, so this script and the animation component pass control back
 * and forth. The object's tag also serves as a liveness flag: Die and Disappear set it to
 * "Untagged", and several branches check it to avoid acting twice. SetPlayer and SetGUIManager
 * must be called before the first Update, which uses both without null checks.
 */
using UnityEngine;

public class EnemySurvive : MonoBehaviour 
{
	public float m_movementMinSpeed = 4;
	public float m_movementMaxSpeed = 8;
	/// <summary>
	/// Base run speed; SetRunSpeed derives the min/max band around it, and GoAttackPlayer replaces
	/// it with a random value inside that band.
	/// </summary>
	public float m_movementSpeed = 5;
	float m_attackSpeed = 1;
	public float m_volume = 0.25f;
	public EnemySurviveType m_type;
	public GameObject m_enemyBlood; 
	public AnimateEnemySurvive m_animation;
	public  TrailRenderer m_trail;
	public  TrailRenderer m_trailOptional;
	public  GameObject m_disappearParticles;
	public  EnemyEnergyBall m_energyball;
	public  GameObject m_gorillaBall;
	public  GameObject m_ctrlGorillaBall;
	public  LightningBolt m_lightningBoltPrefab;	
	public  ScorePopUP m_popUpGUI;
	public  OSAudioSource m_audioSourcePrefab;
	public  AudioClip m_disappearSound;
	public  AudioClip m_prepareAttackSound;
	public  AudioClip m_streamAttackStartSound;
	public  AudioClip m_streamAttackSound;
	public  AudioClip m_streamAttackHitSound;
	public  AudioClip m_streamHitSound;
	public  AudioClip m_streamHitBlockSound;
	public  AudioClip[] m_wolfGetHitSounds;
	public 	AudioClip[] m_gorillaGetHitSounds;
	public  AudioClip[] m_turtleGetHitSounds;
	public 	AudioClip[] m_wolfShortAttackVoices;
	public  AudioClip[] m_wolfLongAttackVoices;
	/// <summary>
	/// Distance from the origin at which Run stops moving and starts preparing; Awake copies the
	/// one for m_type into m_threshold.
	/// </summary>
	float m_meleeThreshold = 0.5f;
	float m_rangedThreshold = 18;
	float m_stealerThreshold = 20;
 	float m_rangedAttackTime;
	float m_rangedAttackTimer;
	/// <summary>
	/// Countdown for the stealer's preparation, overwritten from the animation's preparation time
	/// when Run reaches the threshold.
	/// </summary>
	float m_preparationStealerAttackTimer = 1;
	/// <summary>
	/// Melee preparation countdown, set only through SetPreparationTime; if it is never set it
	/// starts at 0 and expires on the first PrepareAttack frame.
	/// </summary>
	float m_preparationAttackTimer;
	float m_threshold;
	/// <summary>
	/// Ensures m_player.IncrementCounter runs once per enemy, whether Die or Disappear gets there
	/// first.
	/// </summary>
	bool m_hasBeenCounted;
	/// <summary>
	/// Set when a melee attack follows a full preparation; OnTriggerEnter then skips the short
	/// attack voice, because the long one already played.
	/// </summary>
	bool m_wasACircleRound;
	bool m_launchedEnergyBall;
	int m_damages = 1;	
	Transform m_transform;
	Vector3 m_direction;
	Player m_player;
	EnemyEnergyBall m_powerballClone;
	LightningBolt m_lightningbolt;
	string m_actionPhase;
	bool m_isDead;
	bool m_isDisappearing;
	bool m_killedByEnergyBall;
	/// <summary>
	/// Score values copied into m_scoreValue just before Die, depending on what killed the enemy.
	/// </summary>
	float m_meleeKillValue = 10;
	float m_singleBallKillValue = 6;
	float m_multiBallKillValue = 2;
	float m_scoreValue;	
	GUIManager m_GUIManager;
	OSAudioSource m_turtleStreamAudioSource1;
	OSAudioSource m_turtleStreamAudioSource2;
	OSAudioSource m_prepareAttackAudioSource;
	OSAudioSource m_getHitSoundAudioSource;
		
	void Awake ()
	{
		m_transform = transform;
		// Direction toward the origin; the staff-angle check in the trigger callbacks uses it, so
		// it must be valid before the first Run updates it.
		m_direction = -m_transform.position;
		m_animation.SetRunSpeed (m_movementSpeed);		 
		m_trail.enabled = false;
		if (m_trailOptional)
		{
			m_trailOptional.enabled = false;
		}
		if (m_type == EnemySurviveType.MELEE)
		{
			m_threshold = m_meleeThreshold;
		}
		if (m_type == EnemySurviveType.RANGED)
		{
			m_threshold = m_rangedThreshold;
		}
		if (m_type == EnemySurviveType.STEALER)
		{
			m_threshold = m_stealerThreshold;
		}
	}	

	void Update ()
	{	
		// While paused, the looping sources are paused and nothing else runs; on every unpaused
		// frame they are resumed, so pausing needs no separate resume event.
		if (m_GUIManager.IsPaused())
		{
			if (m_type == EnemySurviveType.STEALER)
			{
				if (m_turtleStreamAudioSource1)
				{
					m_turtleStreamAudioSource1.Pause();
				}
				if (m_turtleStreamAudioSource2)
				{
					m_turtleStreamAudioSource2.Pause();				
				}
			}
			if (m_prepareAttackAudioSource)
			{
				m_prepareAttackAudioSource.Pause();								
			}
			return;
		}

		if (m_type == EnemySurviveType.STEALER)
		{	
			if (m_turtleStreamAudioSource1)
			{
				m_turtleStreamAudioSource1.Resume();
			}
			if (m_turtleStreamAudioSource2)
			{
				m_turtleStreamAudioSource2.Resume();				
			}
		}	
		if (m_prepareAttackAudioSource)
		{
			m_prepareAttackAudioSource.Resume();								
		}

		// During a killing spree, AOE attack or god mode, living enemies only freeze their
		// animation and skip all phase logic.
		if (m_player.IsOnAKillingSpree() || m_player.WillAOEAttack() || m_player.IsInGodMode())
		{		
			if (gameObject.tag != "Untagged" && !m_isDead)
			{
				m_animation.Stop();
			}		
			return;
		}
		// The return skips the phase switch, so Victory runs on every frame after the player dies.
		if (m_player.IsDead())
		{
			Victory();
			gameObject.tag = "Untagged";
			return;
		}

		// The phase names must match these strings exactly; an unknown phase does nothing this
		// frame.
		m_actionPhase = m_animation.GetActionPhase();	
		switch (m_actionPhase)
		{
		case "Run":		
			Run();
			break;
		case "PrepareAttack":
			PrepareAttack();
			break;
		case "Attack":
			// An untagged enemy in the Attack phase has already been resolved, so the matching end
			// animation is re-issued instead of attacking; an energy-ball kill takes precedence
			// over a normal death, which takes precedence over disappearing.
			if (tag == "Untagged")
			{
				Debug.Log(name + " ?!?!");
				if (m_killedByEnergyBall)
				{
					DeathBall();
				}
				else
				{
					if (m_isDead)
					{
						Die();
					}
					else
					{
						if (m_isDisappearing)
						{
							Disappear();
						}
					}
				}
				
				return;
			}
			Attack();
			break;		
		case "Death":
			Die();
			break;
		case "DeathBall":
			DeathBall();
			break;
		case "Disappear":
			Disappear();
			break;
		case "Victory":			
			Victory();
			break;
		}
	}

	/// <summary>
	/// Keeps a ±10% band for GoAttackPlayer, e.g. 5 gives min 4.5 and max 5.5.
	/// </summary>
	public void SetRunSpeed(float value)
	{
		m_movementMinSpeed = value * 0.9f;
		m_movementMaxSpeed = value * 1.1f;
		m_movementSpeed = value;
		m_animation.SetRunSpeed (m_movementSpeed);
	}

	public void SetAttackSpeed(float value)
	{
		m_attackSpeed = value;
		m_animation.SetAttackSpeed (m_attackSpeed);
	}

	public float GetAttackSpeed()
	{
		return m_attackSpeed;
	}

	public bool PlayerIsInGodMode()
	{
		return m_player.IsInGodMode();
	}

	public bool PlayerIsBlocking()
	{
		return m_player.IsBlocking();
	}

	public EnemySurviveType GetEnemySurviveType()
	{
		return m_type;
	}

	public void SetMeleeThreshold(float value)
	{
		m_threshold = value;
	}

	public void SetGUIManager(GUIManager m)
	{
		m_GUIManager = m;
	}

	public bool IsPaused()
	{
		return m_GUIManager.IsPaused();
	}

	public void SetPlayer(Player p)
	{
		m_player = p;
	}

	public bool IsDead()
	{
		return m_isDead;
	}
	
	public bool PlayerIsOnAKillingSpree()
	{
		return m_player.IsOnAKillingSpree();
	}

	public bool PlayerIsInvincible()
	{
		return m_player.IsInvincible();
	}

	public void SetPreparationTime(float value)
	{
		m_preparationAttackTimer = value;
	}

	/// <summary>
	/// Called each frame in the Run phase: moves straight toward the origin until inside
	/// m_threshold, then starts the preparation animation.
	/// </summary>
	private void Run()
	{
		// Reset trail(s)
		m_trail.enabled = false;
		if (m_trailOptional)
		{
			m_trailOptional.enabled = false;
		}
		m_direction = -m_transform.position;
		float distanceSt = m_direction.sqrMagnitude;
		m_transform.forward = m_direction;
		// Squared distances avoid a square root: with the ranged threshold 18 (324 squared), an
		// enemy at (10,0,15) has 325 and keeps running.
		if (distanceSt > m_threshold * m_threshold)
		{
			m_animation.Run ();
			m_transform.position += m_direction.normalized * m_movementSpeed * Time.deltaTime;		
		}
		else
		{	
			// Preparation durations are copied from the animation on arrival; melee uses the
			// externally set m_preparationAttackTimer instead.
			if (m_type == EnemySurviveType.RANGED)
			{
				m_rangedAttackTime = m_animation.GetPreparationAttackTime();
			}
			if (m_type == EnemySurviveType.STEALER)
			{
				m_preparationStealerAttackTimer = m_animation.GetPreparationAttackTime();
			}

			// Created once and parented so it follows the enemy; it loops until PrepareAttack
			// destroys it when preparation ends.
			if (!m_prepareAttackAudioSource && m_prepareAttackSound)
			{
				m_prepareAttackAudioSource = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				m_prepareAttackAudioSource.transform.parent = m_transform;
				m_prepareAttackAudioSource.Play(m_prepareAttackSound, m_volume, true);				
			}
			m_animation.PrepareAttack();
		}
	}
	
	/// <summary>
	/// Runs every frame of the PrepareAttack phase; each type waits out its own timer and then
	/// moves on to its attack.
	/// </summary>
	private void PrepareAttack()
	{
		m_transform.forward = -m_transform.position;
		m_animation.PrepareAttack ();
		if (m_type == EnemySurviveType.MELEE)
		{
			m_trail.enabled = true;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = true;
			}
			m_preparationAttackTimer -= Time.deltaTime;
			if (m_preparationAttackTimer <= 0)
			{
				if (m_prepareAttackAudioSource)
				{
					Destroy(m_prepareAttackAudioSource.gameObject);
				}

				OSAudioSource audio = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				audio.Play(m_wolfLongAttackVoices[Random.Range(0, m_wolfLongAttackVoices.Length)], m_volume, false);
				// GoAttackPlayer switches back to the run animation at a random speed, and
				// resetting the threshold to the melee value makes the next Run phase keep
				// charging until it is within m_meleeThreshold of the origin.
				m_wasACircleRound = true;
				GoAttackPlayer();
				m_threshold = m_meleeThreshold;
			}
		}
		else if (m_type == EnemySurviveType.RANGED)
		{
			m_trail.enabled = false;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = false;
			}
			// The ranged timer counts up to the animation's preparation time, e.g. 1.5 s is about
			// 90 frames at 60 fps.
			if (m_rangedAttackTimer < m_rangedAttackTime)
			{
				m_rangedAttackTimer += Time.deltaTime;
			}
			else
			{
				// The ball spawns at the held ball's position while the held ball is hidden; it is
				// launched later in ThrowAnEnergyBall and destroyed by Die or Victory.
				m_powerballClone = (EnemyEnergyBall)Instantiate(m_energyball, m_transform.position, m_transform.rotation);	
				m_powerballClone.SetPlayer(m_player);
				m_powerballClone.gameObject.active = true;
				m_powerballClone.transform.position = m_ctrlGorillaBall.transform.position;			
				m_gorillaBall.SetActiveRecursively(false);
				m_ctrlGorillaBall.SetActiveRecursively(false);
				if (m_prepareAttackAudioSource)
				{
					Destroy(m_prepareAttackAudioSource.gameObject);
				}
				RangeAttackPlayer();
			}
		}
		else if (m_type == EnemySurviveType.STEALER)
		{
			m_trail.enabled = true;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = true;
			}
			m_preparationStealerAttackTimer -= Time.deltaTime;
			if (m_preparationStealerAttackTimer <= 0)
			{
				if (m_prepareAttackAudioSource)
				{
					Destroy(m_prepareAttackAudioSource.gameObject);
				}

				// The stream source is created only once; it plays the start sound and then the
				// looping stream sound.
				if (!m_turtleStreamAudioSource1)
				{
					m_turtleStreamAudioSource1 = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
					m_turtleStreamAudioSource1.transform.parent = m_transform;
					m_turtleStreamAudioSource1.PlayTwoSounds(m_streamAttackStartSound, m_streamAttackSound, m_volume, true);				
				}
				StealAttackPlayer();
			}
		}
	}
	
	/// <summary>
	/// meleeEnemie false marks a ball kill, which also increments the combo; killedbyball selects
	/// the DeathBall animation, but only for melee enemies. Scoring and blood are skipped during a
	/// killing spree, and in that case m_hasBeenCounted stays false.
	/// </summary>
	private void Die(bool meleeEnemie = true, bool killedbyball = false)
	{
		m_trail.enabled = false;
		if (m_trailOptional)
		{
			m_trailOptional.enabled = false;
		}

		if (!m_hasBeenCounted && !m_player.IsOnAKillingSpree())		
		{
			m_player.IncrementCounter (m_type, true);
			Instantiate(m_enemyBlood, m_transform.position, m_transform.rotation);

			m_getHitSoundAudioSource = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			switch (m_type)
			{
			case EnemySurviveType.MELEE:
				m_getHitSoundAudioSource.Play(m_wolfGetHitSounds[Random.Range(0, m_wolfGetHitSounds.Length)], m_volume, false);
				break;
			case EnemySurviveType.STEALER:
				m_getHitSoundAudioSource.Play(m_turtleGetHitSounds[Random.Range(0, m_turtleGetHitSounds.Length)], m_volume, false);
				break;
			case EnemySurviveType.RANGED:
				m_getHitSoundAudioSource.Play(m_gorillaGetHitSounds[Random.Range(0, m_gorillaGetHitSounds.Length)], m_volume, false);
				break;
			}

			if (!meleeEnemie)
			{
				m_player.IncrementCombo();
			}
			ScorePopUP scorePopUp = Instantiate(m_popUpGUI, m_transform.position, Quaternion.identity) as ScorePopUP;
			// The popup shows combo × factor × value, e.g. combo 3, factor 2 and a melee kill of
			// 10 give "+60", while UpdateScore receives only the raw value.
			scorePopUp.SetText("+" + m_player.GetCombo() * m_player.GetComboFactor() * m_scoreValue);
			m_player.UpdateScore(m_scoreValue);
			m_hasBeenCounted = true;
		}

		// Removes any spawned ball or bolt so nothing outlives the enemy.
		if (m_powerballClone)
		{
			Destroy (m_powerballClone.gameObject);
		}
		if (m_lightningbolt)
		{
			Destroy (m_lightningbolt.gameObject);
		}
		if (m_type == EnemySurviveType.RANGED && !PlayerIsOnAKillingSpree())
		{
			m_gorillaBall.SetActiveRecursively(false);
			m_ctrlGorillaBall.SetActiveRecursively(false);
		}

		if (killedbyball && m_type == EnemySurviveType.MELEE)
		{
			m_animation.DeathBall();
		}
		else
		{
			m_animation.Death ();
		}
		// These are set last; Update and the trigger callbacks check the tag and m_isDead to avoid
		// killing or attacking again.
		m_isDead = true;
		tag = "Untagged";
	}

	private void DeathBall()
	{
		m_animation.DeathBall ();
	}
	
	/// <summary>
	/// Called after a successful weapon hit, after a ranged throw finishes, and every frame of the
	/// Disappear phase. It counts the enemy as not killed; the sound plays only on the first call,
	/// because the tag is already cleared on later calls.
	/// </summary>
	public void Disappear()
	{		
		m_trail.enabled = true;
		if (m_trailOptional)
		{
			m_trailOptional.enabled = true;
		}

		if (!m_hasBeenCounted)
		{
			m_player.IncrementCounter (m_type, false);
			m_hasBeenCounted = true;
		}

		if (m_type == EnemySurviveType.RANGED)
		{
			m_gorillaBall.SetActiveRecursively(false);
			m_ctrlGorillaBall.SetActiveRecursively(false);
		}

		if (m_disappearSound && tag != "Untagged")
		{
			OSAudioSource audio = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			audio.Play(m_disappearSound, m_volume, false);
		}

		tag = "Untagged";
		m_animation.Disappear ();		
		m_isDisappearing = true;
	}

	public void DisappearParticles()
	{
		GameObject particles = Instantiate(m_disappearParticles, m_transform.position, m_transform.rotation) as GameObject;
		particles.transform.parent = m_transform;
	}

	public void InflictDamage()
	{
		m_player.InflictDamageToMe(m_damages, m_transform.position);		
	}

	/// <summary>
	/// Silences the looping sources and removes attack objects before playing the victory
	/// animation.
	/// </summary>
	private void Victory()
	{
		if (m_type == EnemySurviveType.STEALER)
		{
			if (m_turtleStreamAudioSource1)
			{
				m_turtleStreamAudioSource1.Pause();
			}
			if (m_turtleStreamAudioSource2)
			{
				m_turtleStreamAudioSource2.Pause();				
			}
		}
		if (m_prepareAttackAudioSource)
		{
			m_prepareAttackAudioSource.Pause();								
		}
		if (m_type == EnemySurviveType.STEALER && m_lightningbolt)
		{
			Destroy(m_lightningbolt.gameObject);				
		}

		if (m_type == EnemySurviveType.RANGED)
		{
			if (m_powerballClone)
			{
				Destroy (m_powerballClone.gameObject);
			}
			m_gorillaBall.SetActiveRecursively(false);
			m_ctrlGorillaBall.SetActiveRecursively(false);
		}
		m_animation.Victory ();
	}
	
	// Processings
	private void Attack()
	{
		if (m_type == EnemySurviveType.MELEE)
		{
			m_trail.enabled = true;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = true;
			}		
			m_animation.Attack();
		}
		else if (m_type == EnemySurviveType.RANGED)
		{
			m_trail.enabled = true;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = true;
			}		
			ThrowAnEnergyBall();
		}
		else if (m_type == EnemySurviveType.STEALER)
		{
			m_trail.enabled = true;
			if (m_trailOptional)
			{
				m_trailOptional.enabled = true;
			}		
			StealEnergyFromPlayer();
		}
	}	
	
	/// <summary>
	/// Picks a fresh random speed on each charge, so charging enemies do not move in lockstep.
	/// </summary>
	private void GoAttackPlayer()
	{
		// Stop displaying trail to prevent weird effects
		m_trail.enabled = false;
		if (m_trailOptional)
		{
			m_trailOptional.enabled = false;
		}
		m_movementSpeed = Random.Range (m_movementMinSpeed, m_movementMaxSpeed);
		m_animation.SetRunSpeed (m_movementSpeed);
		m_animation.Run ();
	}
	
	/// <summary>
	/// Runs each frame of the Attack phase: the ball is launched once, after 43% of the legacy
	/// "Attack" clip, and once the clip has finished the enemy disappears.
	/// </summary>
	private void ThrowAnEnergyBall()
	{
		RangeAttackPlayer();
		if (!m_player.IsInGodMode() && animation["Attack"].time > animation["Attack"].length * 0.43f && !m_launchedEnergyBall)
		{
			m_powerballClone.Launch(m_attackSpeed);
			m_launchedEnergyBall = true;
		}
		if (m_launchedEnergyBall && animation["Attack"].time >= animation["Attack"].length)
		{
			Disappear();
		}
	}
	
	private void RangeAttackPlayer()
	{
		m_animation.RangeAttack();
	}
	
	/// <summary>
	/// Places the bolt at height 1.85 and 5 units ahead, e.g. an enemy at (0,0,20) facing the
	/// origin gives (0,1.85,15). SetEnemy runs before the bolt's Start, which reads the attack
	/// speed from it.
	/// </summary>
	private void StealAttackPlayer()
	{
		Vector3 position = new Vector3(m_transform.position.x, 1.85f, m_transform.position.z);
		position = position + m_transform.forward * 5;
		m_lightningbolt = (LightningBolt)Instantiate(m_lightningBoltPrefab, position, m_transform.rotation);			
		m_lightningbolt.transform.parent = m_transform;
		m_lightningbolt.SetEnemy(this);
		m_animation.StealAttack();
	}
	
	/// <summary>
	/// Drains energy only once the bolt has reached its target and the player is vulnerable;
	/// blocking halves both the drain and the camera shake.
	/// </summary>
	private void StealEnergyFromPlayer()
	{
		if (m_lightningbolt.EatingEnergy() && !m_player.IsInGodMode() && !m_player.m_invincible)
		{		
			if (m_player.IsBlocking())
			{
				// The first frame of contact plays the hit sound followed by the loop for the
				// current state; after the first sound finishes, the loop is played directly.
				if (!m_turtleStreamAudioSource2)
				{
					m_turtleStreamAudioSource2 = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
					m_turtleStreamAudioSource2.transform.parent = m_transform;
					m_turtleStreamAudioSource2.PlayTwoSounds(m_streamAttackHitSound, m_streamHitBlockSound, m_volume, true);
				}
				else if (m_turtleStreamAudioSource2.FinishedPlayedFirstSound())
				{
					m_turtleStreamAudioSource2.Play(m_streamHitBlockSound, m_volume, true);
				}

				// Energy is drained only while it is above 1.1, e.g. about 1 per second unblocked
				// and 0.5 blocked, independent of frame rate.
				if (m_player.m_energy > 1.1f)
				{
					m_player.UpdateEnergy(-Time.deltaTime/2);
				}
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(0.15f, 0.0f, 0.15f), "time", 0.1f));
			}
			else
			{
				if (!m_turtleStreamAudioSource2)
				{
					m_turtleStreamAudioSource2 = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
					m_turtleStreamAudioSource2.transform.parent = m_transform;
					m_turtleStreamAudioSource2.PlayTwoSounds(m_streamAttackHitSound, m_streamHitSound, m_volume, true);
				}
				else if (m_turtleStreamAudioSource2.FinishedPlayedFirstSound())
				{
					m_turtleStreamAudioSource2.Play(m_streamHitSound, m_volume, true);
				}

				if (m_player.m_energy > 1.1f)
				{
					m_player.UpdateEnergy(-Time.deltaTime);
				}
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.0f, 0.3f), "time", 0.1f));
			}
		}
	}

	/// <summary>
	/// Body contact with an invincible player kills this enemy; otherwise a living enemy attacks. A
	/// staff hit kills only if the player is attacking head-on.
	/// </summary>
	void OnTriggerEnter(Collider o)
	{
		// If hit by player in god mode
		if (o.CompareTag("Player"))
		{
			if (m_player.IsInvincible())
			{
				m_scoreValue = m_meleeKillValue;
				Die();			
			}		
			else if (gameObject.tag != "Untagged")
			{
				if (!m_wasACircleRound)
				{
					OSAudioSource audio = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
					audio.Play(m_wolfShortAttackVoices[Random.Range(0, m_wolfShortAttackVoices.Length)], m_volume, false);
				}
				Attack ();				
			}
		}
		// Check if played attacked me with right direction
		if (o.CompareTag("PlayerStaff"))
		{
			Vector3 playerDir = m_player.GetDirection();
			float angle = Vector3.Angle(playerDir, m_direction);
			// Vector3.Angle returns at most 180, so this accepts angles above 175, meaning the
			// player's direction is nearly opposite m_direction.
			bool playerAttackedWithRightOrientation = (angle > 175 && angle < 185);
			if (m_player.IsAttacking() && playerAttackedWithRightOrientation && !m_isDead && !m_isDisappearing)
			{
				m_scoreValue = m_meleeKillValue;
				Die();
			}
		}
	}
	
	/// <summary>
	/// Repeats the contact checks on every overlapping frame, so a kill still happens if the
	/// condition becomes true after entry; m_hasBeenCounted keeps repeated Die calls from scoring
	/// again.
	/// </summary>
	void OnTriggerStay(Collider o)
	{
		// If killed by EnergyBall
		if (o.CompareTag("SingleEnergyBall"))
		{
			m_scoreValue = m_singleBallKillValue;
			m_killedByEnergyBall = true;
			Die(false, true);			
		}
		else if (o.CompareTag("MultipleEnergyBall"))
		{
			m_scoreValue = m_multiBallKillValue;
			m_killedByEnergyBall = true;
			Die(false, true);
		}
		// If hit by player with staff ?
		if (o.CompareTag("PlayerStaff"))
		{
			Vector3 playerDir = m_player.GetDirection();
			float angle = Vector3.Angle(playerDir, m_direction);
			bool playerAttackedWithRightOrientation = (angle > 175 && angle < 185);
			if (m_player.IsAttacking() && playerAttackedWithRightOrientation && !m_isDead && !m_isDisappearing)
			{
				m_scoreValue = m_meleeKillValue;
				Die();
			}
		}

		// If hit by player in god mode
		if (o.CompareTag("Player"))
		{
			if (m_player.IsInvincible())
			{
				m_scoreValue = m_meleeKillValue;
				Die();			
			}		
			else if (gameObject.tag != "Untagged")
			{
				Attack ();	
			}
		}
	}
}
