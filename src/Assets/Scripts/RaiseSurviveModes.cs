/*
 * A hittable menu button. When a PlayerStaff collider strikes it, it plays its hit animation and
 * sound and toggles the survive-modes panel between a lowered and a raised marker with iTween.
 * Raising sets the label to Back and moves the camera to the survivor view; lowering restores
 * Fight and the main view. The Normal and Hard labels show only once the raise has finished, and
 * they hide as soon as a lowering starts.
 */
using UnityEngine;

public class RaiseSurviveModes : MonoBehaviour 
{
	public GameObject			m_surviveModes;
	public TextMesh				m_label;
	public GameObject			m_labelHard;
	public GameObject			m_labelNormal;
	
	public Transform			m_surviveModesDownPosition;
	public Transform			m_surviveModesUpPosition;
	public float				m_timeToGoUp = 0.5f;
	public float				m_timeToGoDown = 0.5f;
	public iTween.EaseType		m_easeType;
	
	public MenuCameraManager	m_cameraManager;
	
	private State				m_state;
	
	// Use this for initialization
	void Start () 
	{
		// Snaps the panel to the lowered marker at once, with no tween.
		m_surviveModes.transform.position = m_surviveModesDownPosition.position;
		m_labelHard.active = false;
		m_labelNormal.active = false;
		
		audio.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
	}
	
		private void SwitchPosition()
	{
		// A moving state counts as its destination, so a hit in mid-move sends the panel back the
		// other way.
		if(m_state == State.UP || m_state == State.MOVINGUP)
		{
			GoToDown();
			m_label.text = "Fight";
		}
		else if(m_state == State.DOWN || m_state == State.MOVINGDOWN)
		{
			GoToUp();
			m_label.text = "Back";
		}
	}

	/// <summary>
	/// GoDown and GoUp move the panel just as GoToDown and GoToUp do, but they leave the camera and
	/// the label text unchanged.
	/// </summary>
	public void GoDown()
	{
		m_labelNormal.active = false;
		m_labelHard.active = false;
		m_state = State.MOVINGDOWN;
		
		// oncompletetarget is this object, so SurviveModeIsDown is called here rather than on the
		// panel being moved.
		iTween.MoveTo(m_surviveModes, iTween.Hash("position", m_surviveModesDownPosition , "time", m_timeToGoDown, "easetype", m_easeType, "oncomplete", "SurviveModeIsDown", "oncompletetarget", gameObject));
	}
	
	public void GoUp()
	{
		m_state = State.MOVINGUP;
	
		iTween.MoveTo(m_surviveModes, iTween.Hash("position", m_surviveModesUpPosition , "time", m_timeToGoUp, "easetype", m_easeType, "oncomplete", "SurviveModeIsUp", "oncompletetarget", gameObject));
	}
	
	private void GoToDown()
	{
		m_labelNormal.active = false;
		m_labelHard.active = false;
		m_state = State.MOVINGDOWN;
		
		iTween.MoveTo(m_surviveModes, iTween.Hash("position", m_surviveModesDownPosition , "time", m_timeToGoDown, "easetype", m_easeType, "oncomplete", "SurviveModeIsDown", "oncompletetarget", gameObject));
		
		m_cameraManager.GoToMainView();
	}
	
	private void GoToUp()
	{
		m_state = State.MOVINGUP;
	
		iTween.MoveTo(m_surviveModes, iTween.Hash("position", m_surviveModesUpPosition , "time", m_timeToGoUp, "easetype", m_easeType, "oncomplete", "SurviveModeIsUp", "oncompletetarget", gameObject));
		
		m_cameraManager.GoToSurvivorView();
	}
	
	void SurviveModeIsDown()
	{
		m_state = State.DOWN;
	}
	
	void SurviveModeIsUp()
	{
		m_labelNormal.active = true;
		m_labelHard.active = true;
		
		m_state = State.UP;
	}
	
	void OnTriggerEnter( Collider o ) 
	{
		if( o.CompareTag("PlayerStaff") )
		{ 	
			animation.Play("hit");
			if( EncryptedPlayerPrefs.GetString("Sounds") == "on" )
			{
				audio.Play ();
			}			
			SwitchPosition();
		}
	}
}
