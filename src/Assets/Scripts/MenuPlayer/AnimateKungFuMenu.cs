using UnityEngine;
using System.Collections;

public class AnimateKungFuMenu : MonoBehaviour 
{
	// Idle from the start: GUIManager reads the phase before the raccoon is first shown
	private string				m_actionPhase = "Idle1";
	
	private Animation 			m_animation;
	
	void Awake()
	{
		m_animation = animation;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_animation["SingleAttack1"].speed = 3.0f;
		m_animation["LongRangeAttack"].speed = 3.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Dead raccoon stays down
		if(m_actionPhase == "Death2")
			return;
		
		if(!m_animation.IsPlaying(m_actionPhase))
		{
			Idle();
		}
	}
	
	private void SetAnimation( string a_name, string a_aniStatus = "CrossFade" )
	{
		m_actionPhase = a_name;
		
		if(a_aniStatus == "CrossFade")
			m_animation.CrossFade(a_name);
		else if(a_aniStatus == "StopAll")
			m_animation.Play(a_name, PlayMode.StopAll);
	}
	
	public string GetActionPhase()
	{
		return m_actionPhase;
	}
	
	public void Idle()
	{
		SetAnimation("Idle1", "CrossFade");
	}
	
	// Resume
	public void Attack()
	{
		m_animation.Rewind("SingleAttack1");
		SetAnimation("SingleAttack1", "StopAll");
	}
	
	// Restart
	public void RangedAttack()
	{
		m_animation.Rewind("LongRangeAttack");
		SetAnimation("LongRangeAttack", "StopAll");
	}
	
	public void Death2()
	{
		if(m_actionPhase != "Death2")
			SetAnimation("Death2", "StopAll");
	}
}
