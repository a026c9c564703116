/*
 * Turns a left click (in Mac and Windows players and editors) or the start of a single touch into
 * a menu attack. This happens only while the camera manager is active and the player is not busy.
 * The screen point is mapped, by camera state, to one of six fixed XZ direction vectors. A spawned
 * OSAudioSource then plays a random attack voice, and AnimateMenuPlayer turns the character and
 * plays the attack.
 */
using UnityEngine;

public class ControlManagerMenu : MonoBehaviour 
{
	public PlayerMenu 			m_player;
	public AnimateMenuPlayer	m_animation;
	public MenuCameraManager	m_cameraManager;	
	public OSAudioSource		m_audioSourcePrefab;
	public AudioClip[]			m_attackVoices;
	public float				m_volume = 1.0f;
	
	private Transform 			m_transform;
	private int 				m_count;
	private Vector3 			m_direction;
	
	private Vector3				m_middle;
	private Vector3 			m_TOP;
	private Vector3 			m_TOPRIGHT;
	private Vector3 			m_TOPLEFT;
	private Vector3 			m_MIDDLERIGHT;
	private Vector3 			m_MIDDLELEFT;
	private Vector3 			m_BOTTOM;
	
	private float 				m_width;
	private float 				m_height;
	
	void Start()
	{
		m_transform = transform;
		
		m_direction = Vector3.zero;
		
		m_width = Screen.width;
		m_height = Screen.height;
		
		// Screen centre, with screen y stored in z to match how ComputeADirection maps touch
		// points onto the XZ plane.
		m_middle		= new Vector3(m_width/2.0f, 0, m_height/2.0f);
		m_TOP			= new Vector3(0, 0, 1);
		m_TOPRIGHT		= new Vector3(1, 0, 1);
		m_TOPLEFT		= new Vector3(-1, 0, 1);
		m_MIDDLERIGHT	= new Vector3(1, 0, 0);
		m_MIDDLELEFT	= new Vector3(-1, 0, 0);
		m_BOTTOM		= new Vector3(0, 0, -1);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(!m_cameraManager.IsActive())
		{
			return;
		}
		  
		if( Application.platform == RuntimePlatform.OSXEditor 
		   || Application.platform == RuntimePlatform.OSXPlayer 
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.WindowsPlayer )	
		{
			if( Input.GetMouseButtonDown(0) && m_player.IsBusy() == false )
			{				
				SingleAttack(Input.mousePosition); 
				
				return;
			}
		}
		
		m_count = Input.touchCount;
		
		if( m_count == 0 )
		{	
			return;
		}	
		
		if( m_count == 1 && m_player.IsBusy() == false )
		{
			Touch finger0 = Input.GetTouch(0);
			
			if(finger0.phase == TouchPhase.Began)
				SingleAttack(finger0.position); 
		}
	}	
		
	private void SingleAttack( Vector3 touchPos )
	{
		ComputeADirection(touchPos);
		
		// m_direction stays zero until ComputeADirection has picked one of the six vectors.
		if(m_direction != Vector3.zero)
		{		
			OSAudioSource audio = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			audio.Play(m_attackVoices[Random.Range(0, m_attackVoices.Length)], m_volume);
					
			m_animation.Attack(m_direction);
		}
	}
	
	private void ComputeADirection( Vector3 touch ) 
	{
		Vector3 touchPos = new Vector3(touch.x, 0, touch.y);
		Vector3 dir = touchPos - m_middle;
		float touchMagnitude = dir.magnitude;
		dir /= touchMagnitude;

		if(m_cameraManager.GetCameraState() == CameraState.MAINVIEW)
		{
			float angle = Vector3.Angle(dir, Vector3.forward);
			// The 60 degree sector limit: under 60 from screen-up gives TOP, 60 to under 120 gives
			// the side matching the sign of x, and 120 or more gives BOTTOM. For example, a click
			// straight right of centre is 90 degrees with x > 0, so it gives MIDDLERIGHT.
			float maxAngle = 360/6;
			
			if( dir.x > 0 )
			{
				if( angle < maxAngle )
				{
					m_direction = m_TOP;
				}
				else if(angle >= maxAngle && angle < maxAngle * 2  )
				{
					m_direction = m_MIDDLERIGHT;
				}
				else
				{
					m_direction = m_BOTTOM;
				}
			}
			else
			{
				if( angle < maxAngle )
				{
					m_direction = m_TOP;
				}
				else if(angle >= maxAngle && angle < maxAngle * 2)
				{
					m_direction = m_MIDDLELEFT;
				}
				else
				{
					m_direction = m_BOTTOM;
				}
			}		
		}
		else if(m_cameraManager.GetCameraState() == CameraState.SURVIVORVIEW)
		{			
			// Survivor view uses only the horizontal position. On a 1000-pixel-wide screen, x
			// below 330 gives TOPLEFT, 330 to under 660 gives TOP, and the rest gives TOPRIGHT.
			if( touchPos.x < m_width * 0.33f )
			{
				m_direction = m_TOPLEFT;
			}
			else if(touchPos.x >= m_width * 0.33f && touchPos.x < m_width * 0.66f)
			{
				m_direction = m_TOP;
			}
			else
			{
				m_direction = m_TOPRIGHT;
			}
		}
	}
}
