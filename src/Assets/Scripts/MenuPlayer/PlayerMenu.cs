/*
 * Holds the menu character's busy flag, which ControlManagerMenu reads before starting an attack,
 * and turns the character to face a given direction.
 */
using UnityEngine;

public class PlayerMenu : MonoBehaviour 
{
	public AnimateMenuPlayer	m_animation;
	
	private Transform			m_transform;
	private bool				m_blocking;
	public bool					m_isBusy;
	
	// Use this for initialization
	void Start () 
	{
		m_transform = transform;
		
		m_isBusy = false;
	}

	public void SetDirection( Vector3 _direction )
	{
		m_transform.forward = _direction;
	}
	
	public bool IsBusy()
	{
		return m_isBusy;
	}
	
	public void SetBusy( bool v )
	{
		m_isBusy = v;
	}
}
