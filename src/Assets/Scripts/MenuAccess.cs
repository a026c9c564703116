/*
 * Slides this menu object between two marker transforms with iTween, and on Start restores the
 * side saved under the PlayerPrefs key MenuRotate (0 or missing means down, any other value up).
 * m_state records the moving and resting phases. When a move ends, iTween calls MenuAccessIsDown
 * or MenuAccessIsUp on this object, and the down callback deactivates the object and its children.
 */
using UnityEngine;

public class MenuAccess : MonoBehaviour 
{
	public Transform		m_downPosition;
	public Transform		m_upPosition;
	public float			m_timeToGoUp = 1;
	public float			m_timeToGoDown = 1;
	public iTween.EaseType	m_easeType;
	
	private Transform		m_transform;
	private State			m_state;
	
	void Start()
	{
		m_transform = transform;
		
		if( PlayerPrefs.HasKey("MenuRotate") )
		{
			int value = PlayerPrefs.GetInt("MenuRotate");
			
			if( value == 0 )
			{
				GoDown();
			}
			else
			{
				GoUp();
			}
		}
		else
		{
			GoDown();
		}
	}
	
	public void GoDown()
	{
		m_state = State.MOVINGDOWN;
		iTween.MoveTo(gameObject, iTween.Hash("position", m_downPosition , "time", m_timeToGoDown, "easetype", m_easeType, "oncomplete", "MenuAccessIsDown", "oncompletetarget", gameObject));
	}
	
	public void GoUp()
	{
		m_state = State.MOVINGUP;
		// Undoes the deactivation done when the down move finished, so the menu shows again while
		// it rises.
		m_transform.gameObject.SetActiveRecursively(true);
		iTween.MoveTo(gameObject, iTween.Hash("position", m_upPosition , "time", m_timeToGoUp, "easetype", m_easeType, "oncomplete", "MenuAccessIsUp", "oncompletetarget", gameObject));
	}
	
	private void SwitchPosition()
	{ 
		if(m_state == State.UP || m_state == State.MOVINGUP)
		{
			GoDown();		
		}
		else if(m_state == State.DOWN || m_state == State.MOVINGDOWN)
		{
			GoUp();
		}
	}
	
	void MenuAccessIsDown()
	{
		m_state = State.DOWN;
		
		m_transform.gameObject.SetActiveRecursively(false);
	}
	
	void MenuAccessIsUp()
	{
		m_state = State.UP;
	}
}
