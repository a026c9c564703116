/*
 * Plays the player's legacy Animation clips and keeps the name of the last requested clip in
 * m_actionPhase, which works as a small state machine. Public methods such as Attack, Block and
 * Hit start clips through SetAnimation, mostly with PlayMode.StopAll. Update then polls clip times
 * each frame to release energy balls through Player at set points, switch god mode and
 * Time.timeScale, and queue Idle1 once the current clip stops.
 */
using UnityEngine;
using System.Collections;

public class AnimatePlayer : MonoBehaviour
{
	public Player m_player;
	
	/// <summary>
	/// Name of the clip last requested through SetAnimation or set by Update; every phase check
	/// compares it with clip names, so the strings must match those names exactly.
	/// </summary>
	string m_actionPhase;
	
	string[] m_idle;
	string m_death;
	string m_hit;
	/// <summary>
	/// True between the first and second energy ball of DoubleAttack, so each throw fires once even
	/// though Update checks the clip time every frame.
	/// </summary>
	bool m_throwingBall;
	
	float m_slowMotionTimer;
	/// <summary>
	/// Factor currently multiplied into every clip's speed; ResetAnimationsSpeed divides by it, so
	/// it must not be zero.
	/// </summary>
	float m_currentSpeedFactor = 1.0f;
	
	Animation m_animation;
	
	void Start()
	{
		m_animation = animation;
				
		m_idle = new string[2];
		m_idle[0] = "Idle1";
		m_idle[1] = "Idle2";	
		m_death = "Death";
		m_hit = "Hit";
		
		// Higher layers take priority in Unity's Animation, so Hit overrides idle and Death, on
		// layer 5, overrides every clip set here.
		m_animation[m_idle[0]].layer = 0;
		m_animation[m_idle[1]].layer = 0;
		m_animation[m_hit].layer = 1;
		m_animation["SingleAttack1"].layer = 2;
		m_animation["AOEAttack"].layer = 2;
		m_animation["DoubleAttack"].layer = 2;
		m_animation["SingleAttack2"].layer = 2;
		m_animation["AOEAttack"].layer = 4;
		m_animation[m_death].layer = 5;
		
		m_animation["SingleAttack1"].speed = 3.0f;
		m_animation["SingleAttack2"].speed = 3.0f;
		m_animation["DoubleAttack"].speed = 3.0f;
		m_animation["LongRangeAttack"].speed = 3.0f;
		m_animation.Stop();
		
		IdleStart();		
	}

	void Update()
	{
		if(m_player.IsPaused() || m_player.IsDead())
			return;
		
		// At 0.3 s into SingleAttack2 one energy ball is released; switching the phase to Idle1
		// keeps it from firing again on later frames.
		if(m_actionPhase == "SingleAttack2" && m_animation.IsPlaying("SingleAttack2") && m_animation["SingleAttack2"].time > 0.3f)
		{
			if(!m_player.IsInSlowMotion())
				Time.timeScale = 1.0f;
			
			m_player.ThrowEnergyBall(true);
			m_actionPhase = "Idle1";	
		}
		else if(m_actionPhase == "Idle1" && m_animation.IsPlaying("Idle1") && m_animation["AOEAttack"].time > 4.5)
		{
			m_player.SetGodMode(false);			
		}
		else if(m_actionPhase == "AOEAttack" && m_animation.IsPlaying("AOEAttack") && m_animation["AOEAttack"].time > 4.0f)
		{			
			if(!m_player.IsInSlowMotion())
				Time.timeScale = 1.0f;
			
			m_player.ThrowMultiBalls();
			m_actionPhase = "Idle1";
		}
		else if(m_animation.IsPlaying("AOEAttack") && m_animation["AOEAttack"].time <= 4.0f)
		{
			m_actionPhase = "AOEAttack";
			m_player.SetGodMode(true);
		}
		else if(m_actionPhase == "DoubleAttack" && m_animation.IsPlaying("DoubleAttack"))
		{
			if(!m_player.IsInSlowMotion())
				Time.timeScale = 0.7f;
			
			if(m_animation["DoubleAttack"].time > 0.5f && !m_throwingBall)
			{	
				m_throwingBall = true;
				m_player.ThrowEnergyBall(true);
			}
			else if(m_animation["DoubleAttack"].time > 1.0f && m_throwingBall)
			{
				m_player.ThrowEnergyBall(false);
				m_throwingBall = false;
				
				if(!m_player.IsInSlowMotion())
					Time.timeScale = 1.0f;			
					
				m_actionPhase = "Idle1";
			}
		}
		else if(m_actionPhase == "Block" && !m_player.IsBlocking())
		{
			Idle();
		}
		else if(!m_animation.IsPlaying(m_actionPhase))
		{
			Idle();
			m_player.SetGodMode(false);
			m_throwingBall = false;
			m_player.SetBlock(false);
		}
	}
	
	void SlowMotionTimer()
	{
		if(m_slowMotionTimer > 0.0f)
		{
			m_slowMotionTimer -= Time.deltaTime;
			
			if(m_slowMotionTimer <= 0.0f)
				ResetAnimationsSpeed();
		}
	}
	
	/// <summary>
	/// Records the phase before playing, so callers see it at once; an a_aniStatus matching none of
	/// the names records the phase without playing anything.
	/// </summary>
	void SetAnimation(string a_name, string a_aniStatus = "CrossFade")
	{
		m_actionPhase = a_name;
		
		if(a_aniStatus == "CrossFade")
			m_animation.CrossFade(a_name);
		else if(a_aniStatus == "Blend")
			m_animation.Blend(a_name);
		else if(a_aniStatus == "Play")
			m_animation.Play(a_name);
		else if(a_aniStatus == "Queue")
			m_animation.PlayQueued(a_name);
		else if(a_aniStatus == "StopAll")
			m_animation.Play(a_name, PlayMode.StopAll);
	}
	
	public float GetAnimationLength(string anim)
	{
		return m_animation[anim].length;
	}
	
	public string GetActionPhase()
	{
		return m_actionPhase;
	}
	
	public bool IsAttacking()
	{
		if(m_actionPhase == "Idle1" || m_actionPhase == "Idle2" || m_actionPhase == "Hit" || m_actionPhase == "Death"
			|| m_actionPhase == "Block" || m_actionPhase == "SingleAttack2" || m_actionPhase == "AOEAttack")
			return false;
		
		return true;
	}
	
	public bool IsSimpleAttacking()
	{
		return (m_actionPhase == "SingleAttack1" && m_animation.IsPlaying("SingleAttack1"))
			|| (m_actionPhase == "LongRangeAttack" && m_animation.IsPlaying("LongRangeAttack"));
	}
	
	/// <summary>
	/// Multiplies rather than sets speeds, e.g. SingleAttack1 at 3.0 with value 0.5 becomes 1.5;
	/// the reset divides by the latest factor only, so calls must alternate with
	/// ResetAnimationsSpeed.
	/// </summary>
	public void UpdateAnimationSpeed(float value, float time)
	{
		m_slowMotionTimer = time;
		m_currentSpeedFactor = value;
		
		foreach (AnimationState at in m_animation)
		{
			at.speed *= m_currentSpeedFactor;
		}
	}
	
	public void ResetAnimationsSpeed()
	{
		foreach (AnimationState at in m_animation)
		{
			at.speed /= m_currentSpeedFactor;
		}
		
		m_currentSpeedFactor = 1.0f;
	}
	
	public void IdleStart()
	{
		SetAnimation("Idle2","CrossFade");
	}
	
	public void Idle()
	{
		// Queued, so Idle1 starts only after the clip now playing ends.
		SetAnimation("Idle1","Queue");
	}
	
	public void Block()
	{
		if(m_actionPhase != "Block")
			SetAnimation("Block","StopAll");
	}	
	
	public void StopBlock()
	{
		m_animation.Rewind("Block");
	}
	
	public void Death()
	{
		if(m_actionPhase != "Death")
			SetAnimation("Death","StopAll");
	}
	
	public void Death2()
	{
		if(m_actionPhase != "Death2")
			SetAnimation("Death2","StopAll");
	}
	
	public void Attack(Vector3 dir)
	{
		m_player.SetDirection(dir);
		// Rewinding restarts SingleAttack1 from its first frame when taps come faster than the
		// clip.
		m_animation.Rewind("SingleAttack1");
		SetAnimation("SingleAttack1","StopAll");
	}
	
	public void Attack2(Vector3 dir)
	{
		m_player.SetDirection(dir);		
		SetAnimation("SingleAttack2","StopAll");
	}
	
	public void DoubleAttack(Vector3 dir)
	{
		m_player.SetDirection(dir);
		SetAnimation("DoubleAttack","StopAll");
	}
	
	public void AOEAttack()
	{
		if(!m_player.IsInSlowMotion())
			Time.timeScale = 0.5f;
		
		m_player.SetDirection(Vector3.forward);
		SetAnimation("AOEAttack","StopAll");
	}
	
	public void Hit()
	{		
		SetAnimation("Hit","StopAll");
	}
	
	public void ThrowEnergyBall(Vector3 dir)
	{
		m_player.SetDirection(dir);
		
		// Leaves a SingleAttack2 in progress alone, so repeated taps cannot push back its 0.3 s
		// release point.
		if(m_actionPhase != "SingleAttack2" || !m_animation.IsPlaying("SingleAttack2"))
			SetAnimation("SingleAttack2","StopAll");
	}
	
	public bool IsPerformingSpecialAttack()
	{
		return m_animation.IsPlaying("Attack360")
			|| m_animation.IsPlaying("AOEAttack");
	}
	
	public bool IsPerformingDoubleAttack()
	{
		return m_animation.IsPlaying("DoubleAttack");
	}
}
