/*
 * Drives the menu character's legacy Animation. It blends to Idle2 while the camera manager
 * reports inactive, and otherwise to Idle1 whenever the clip named in m_actionPhase has stopped.
 * Attack turns the character and restarts SingleAttack1, which runs at triple speed.
 */
using UnityEngine;
using System.Collections;

public class AnimateMenuPlayer : MonoBehaviour 
{
	public PlayerMenu 			m_player;
	public string				m_actionPhase; 
	public MenuCameraManager	m_cameraManager;
		
	private Animation 			m_animation;
	
	// Use this for initialization
	void Start () 
	{
		m_animation = animation;
		
		m_animation["SingleAttack1"].speed = 3.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if( !m_cameraManager.IsActive() )
		{
			IdleStart();
			return;
		}
		
		if(!m_animation.IsPlaying(m_actionPhase))
		{
			Idle();
		}
	}
	
	private void SetAnimation( string a_name, string a_aniStatus = "Blend" )
	{
		m_actionPhase = a_name;
		// m_actionPhase is set before this check, so a request for a clip already playing still
		// becomes the phase that Update watches, without restarting the clip.
		if( m_animation.IsPlaying(m_actionPhase) == true ) return; 
		
		if(a_aniStatus == "Blend")
			m_animation.CrossFade(a_name);
		else if(a_aniStatus == "Play")
			m_animation.Play(a_name);
		else if(a_aniStatus == "Queue")
			m_animation.PlayQueued(a_name);
		else if(a_aniStatus == "StopAll")
			m_animation.Play(a_name, PlayMode.StopAll);
	}
	
	public void IdleStart()
	{
		SetAnimation("Idle2", "Blend");
	}
	
	public void Idle()
	{
		SetAnimation("Idle1", "Blend");
	}

	public void Attack( Vector3 dir )
	{
		m_player.SetDirection(dir);
		// Rewinding puts a running SingleAttack1 back to its start, because SetAnimation returns
		// early for a clip that is already playing.
		m_animation.Rewind("SingleAttack1");
		SetAnimation("SingleAttack1", "Play");
	}

	public float AnimationLength( string anim )
	{
		return m_animation[anim].length;
	}

	public float GetCurrentTime( string anim )
	{
		return m_animation[anim].time;
	}
}
