/*
 * Drives the legacy Animation component of a survive-mode enemy. Awake looks up the named clips,
 * gives them per-type speeds and layers, and stops playback. The public actions all go through
 * SetAnimation, which records the requested name in m_actionPhase. Death, DeathBall and Disappear
 * are built to be called repeatedly: the first call starts the clip, and once it is nearly done
 * the object is destroyed, after a body-fall sound for the death cases. Update keeps everything
 * stopped while the sibling EnemySurvive reports paused.
 */
using UnityEngine;
using System.Collections;

public class AnimateEnemySurvive : MonoBehaviour {

	/// <summary>
	/// Holds the last requested animation name, or "Disappear" for MELEE. It starts as "Run".
	/// </summary>
	public string m_actionPhase;


	public EnemySurviveType m_type;

	private Transform m_transform;
	private AnimationState m_attack;
	private AnimationState m_death;
	private AnimationState m_deathBall;
	private AnimationState m_run;
	private AnimationState m_prepareAttack;
	private AnimationState m_disappear;
	private AnimationState m_victory;
	private EnemySurvive m_enemy;
	private Animation m_animation;

	// consts
	private float m_runAnimationSpeed;
	private float m_runAnimationSpeedMELEE = 0.1f;
	private float m_runAnimationSpeedRANGED = 0.15f;
	private float m_runAnimationSpeedSTEALER = 0.2f;
	
	private float m_prepareAttackMELEEAnimationSpeed = 1f;
	private float m_prepareAttackRANGEDAnimationSpeed = 1f;
	private float m_prepareAttackSTEALERAnimationSpeed = 1f;
	
	private float m_attackMELEEAnimationSpeed = 0.5f;
	private float m_attackRANGEDAnimationSpeed = 0.5f;
	private float m_attackSTEALERAnimationSpeed = 1f;

	private float m_deathAnimationSpeedMELEE = 2;
	private float m_deathAnimationSpeedRANGED = 1;
	private float m_deathAnimationSpeedSTEALER = 2;

	private float m_disappearSpeedMELEE = 1;
	private float m_disappearSpeedRANGED = 1;
	private float m_victorySpeedMELEE = 1;
	private float m_victorySpeedRANGED = 1;
	private float m_victorySpeedSTEALER = 1;

	public OSAudioSource m_audioSourcePrefab;

	public AudioClip[] m_wolfBodyFallSounds;
	public AudioClip[] m_turtleBodyFallSounds;
	public AudioClip[] m_gorillaBodyFallSounds;


	void Awake () {
		m_transform = transform;
		m_animation = animation;
		m_actionPhase = "Run";
		m_attack = m_animation["Attack"];
		m_death = m_animation["Death"];
		m_run = m_animation["Run"];
		m_prepareAttack = m_animation["PrepareAttack"];
		m_disappear = m_animation["Disappear"];
		m_victory = m_animation ["Victory"];
		// The DeathBall clip is optional, because the indexer yields null for a missing clip.
		if (m_animation["DeathBall"]) {
			m_deathBall = m_animation["DeathBall"];
			m_deathBall.layer = 5;
		}
		if (m_type == EnemySurviveType.MELEE) {
			m_attack.speed = m_attackMELEEAnimationSpeed;
			m_run.speed = m_runAnimationSpeedMELEE;
			m_runAnimationSpeed = m_runAnimationSpeedMELEE;
			m_prepareAttack.speed = m_prepareAttackMELEEAnimationSpeed;
			m_death.speed= m_deathAnimationSpeedMELEE;

			m_disappear.speed = m_disappearSpeedMELEE;
			m_victory.speed = m_victorySpeedMELEE;
			m_disappear.layer = 4;
		}
		else if (m_type == EnemySurviveType.RANGED) {
			m_attack.speed = m_attackRANGEDAnimationSpeed;
			m_run.speed = m_runAnimationSpeedRANGED;
			m_runAnimationSpeed = m_runAnimationSpeedRANGED;
			m_prepareAttack.speed = m_prepareAttackRANGEDAnimationSpeed;
			m_death.speed= m_deathAnimationSpeedRANGED;

			m_disappear.speed = m_disappearSpeedRANGED;
			m_victory.speed = m_victorySpeedRANGED;
			m_disappear.layer = 4;
		}
		else if(m_type == EnemySurviveType.STEALER){
			m_attack.speed = m_attackSTEALERAnimationSpeed;
			m_run.speed = m_runAnimationSpeedSTEALER;
			m_runAnimationSpeed = m_runAnimationSpeedSTEALER;
			m_prepareAttack.speed = m_prepareAttackSTEALERAnimationSpeed;
			m_death.speed = m_deathAnimationSpeedSTEALER;

			m_victory.speed = m_victorySpeedSTEALER;
		}
		// In legacy Animation, higher layers take precedence. Death (5) therefore overrides
		// Victory/Disappear (4), which override Attack (2), which overrides Run and PrepareAttack
		// (1).
		m_attack.layer = 2;
		m_death.layer = 5;
		m_victory.layer = 4;
		m_run.layer = 1;
		m_prepareAttack.layer = 1;
		

		m_enemy = gameObject.GetComponent<EnemySurvive>();
		// Nothing plays until a caller picks an animation.
		m_animation.Stop ();
	}
	
	void Update () {
		// Runs every frame, so any animation started during a pause is stopped again on the next
		// frame.
		if (m_enemy.IsPaused()) {
						m_animation.Stop ();	
				}
	}

	public string GetActionPhase() {
		return m_actionPhase;	
	}

	public void SetActionPhase(string actionPhase) {
		m_actionPhase = actionPhase;	
	}

	public float GetPreparationAttackTime() {
		// Gives playback time in seconds. For example, a 2 s clip at speed 1 takes 2 s, and after
		// RANGED SetAttackSpeed(2) it takes 1 s.
		return m_animation["PrepareAttack"].length / m_animation["PrepareAttack"].speed;
	}

	public void SetAnimation(string a_name, string a_aniStatus = "Blend") {
		// The phase is recorded even when the clip is already playing.
		m_actionPhase = a_name;

		// Returning early stops per-frame callers from restarting a clip that is already running.
		if (m_animation.IsPlaying(a_name))
			return;

		if (a_aniStatus == "Blend"){
			m_animation.CrossFade(a_name);
		} else if (a_aniStatus == "Play") {
			m_animation.Play(a_name);
		} else if (a_aniStatus == "Queue") {
			// The clip waits until the others finish before it starts.
			m_animation.PlayQueued(a_name, QueueMode.CompleteOthers);
		}
	}

	public void Run() {
		SetAnimation(m_run.name);
	}

	public void Attack() {
		SetAnimation(m_attack.name, "Play");
	}
	public void RangeAttack() {
		SetAnimation(m_attack.name, "Play");
	}

	public void StealAttack() {
		SetAnimation(m_attack.name, "Play");	
	}

	public void PrepareAttack() {
		SetAnimation(m_prepareAttack.name);
	}

	public void Victory() {
		SetAnimation(m_victory.name, "Play");
	}
	public void Stop() {
		m_animation.Stop ();
	}

	public void Death () {
		SetAnimation(m_death.name, "Play");

		// Time is in clip seconds, independent of speed. A 1.5 s death clip triggers once time ≥
		// 1.425.
		if (m_animation.IsPlaying(m_death.name) && m_animation[m_death.name].time >= m_animation[m_death.name].length * 0.95f) {
			if(m_type == EnemySurviveType.MELEE){
				OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				p.Play(m_wolfBodyFallSounds[Random.Range(0, m_wolfBodyFallSounds.Length)], 1.0f, false);
			}else if(m_type == EnemySurviveType.STEALER){
				OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				p.Play(m_turtleBodyFallSounds[Random.Range(0, m_turtleBodyFallSounds.Length)], 1.0f, false);
			}else if(m_type == EnemySurviveType.RANGED){
				OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				p.Play(m_gorillaBodyFallSounds[Random.Range(0, m_gorillaBodyFallSounds.Length)], 1.0f, false);
			}
			Destroy (gameObject);
		}

	}

	/// <summary>
	/// Same repeated-call pattern as Death. MELEE has no sound branch here but is still destroyed.
	/// </summary>
	public void DeathBall () {
		SetAnimation("DeathBall", "Play");

		if (m_animation.IsPlaying("DeathBall") && m_animation["DeathBall"].time >= m_animation["DeathBall"].length * 0.95f) {
			if(m_type == EnemySurviveType.STEALER){
				OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				p.Play(m_turtleBodyFallSounds[Random.Range(0, m_turtleBodyFallSounds.Length)], 1.0f, false);
			}else if(m_type == EnemySurviveType.RANGED){
				OSAudioSource p = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
				p.Play(m_gorillaBodyFallSounds[Random.Range(0, m_gorillaBodyFallSounds.Length)], 1.0f, false);
			}
			Destroy (gameObject);
		}
	}
	public void Disappear () {


		// MELEE records the phase directly, because SetAnimation is only reached once the attack
		// ends.
		if(m_type == EnemySurviveType.MELEE )
			m_actionPhase = "Disappear";

		// Disappear starts only after the attack is 95% through, so the strike is not cut off.
		if (m_animation.IsPlaying("Attack") && m_animation["Attack"].time >= m_animation["Attack"].length * 0.95f) {
			SetAnimation(m_disappear.name, "Play");
		}

		// Destruction waits for the full Disappear length rather than 95%.
		if (m_animation.IsPlaying("Disappear") && m_animation["Disappear"].time >= m_animation["Disappear"].length) {
			Destroy (gameObject);
		}
	}
	
	public void SetRunSpeed(float speed){
		// Scales from the stored base speed, for example MELEE 0.1 × 2 = 0.2. A speed of zero or
		// less is ignored.
		if(speed>0)
		animation["Run"].speed = m_runAnimationSpeed*speed;
	}
	
	public void SetAttackSpeed(float speed){
		if(speed>0){
			// MELEE scales only Attack, so its PrepareAttack timing never changes. For RANGED,
			// speed 1.5 gives Attack 0.75 and PrepareAttack 1.5.
			if(m_type == EnemySurviveType.MELEE){
				m_animation["Attack"].speed = m_attackMELEEAnimationSpeed*speed;
			}else if(m_type == EnemySurviveType.RANGED){
				m_animation["Attack"].speed = m_attackRANGEDAnimationSpeed*speed;
				m_animation["PrepareAttack"].speed = m_prepareAttackRANGEDAnimationSpeed*speed;
			}else if(m_type == EnemySurviveType.STEALER){
				m_animation["Attack"].speed = m_attackSTEALERAnimationSpeed*speed;
				m_animation["PrepareAttack"].speed = m_prepareAttackSTEALERAnimationSpeed*speed;
			}
		}
	}
	
	
	


}
