/*
 * Turns touch input into player attacks. Update checks the game state, then TappingCounter reads
 * the touches: three or more fingers arm the AOE attack, two start a DoubleAttack, and a new
 * single finger gives a SingleAttack or, inside the 0.3 s window that attack opens, a
 * PowerBallAttack. The direction methods turn a touch into one of eight directions around the
 * screen centre, or a block near it, and record zones in m_lastTouch and m_currentTouch for
 * PowerBallAttack to compare. Most attacks set Staff flags and start their clip on AnimatePlayer.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour
{	
	public Player m_player;
	public AnimatePlayer m_animation;
	public CameraManager m_cameraManager;
	public GUIManager m_GUIManager;
	public Staff m_staff;
	public GUINotification m_needMoreMana;
	
	public float m_volume = 1.0f;
	public OSAudioSource m_audioSourcePrefab;
	public AudioClip[] m_attackVoices;
	public AudioClip m_longAttackVoice;
	
	Vector3 m_direction;
	Transform m_transform;
	
	bool m_gameStarted = false;
	
	int m_count;
	/// <summary>
	/// Finger id of the single touch already handled; -1 means none is latched, so the next Began
	/// touch is treated as new.
	/// </summary>
	int m_lastFingerId = -1;
	
	int m_tapCount = 0;
	/// <summary>
	/// Seconds left, in real time, during which another tap counts as a double tap; a single attack
	/// opens it.
	/// </summary>
	float m_tapTimeWindow = 0.0f;
	static float m_tapTimeDelta = 0.3f; // Time allowed between two taps
	
	ScreenZone m_lastTouch = ScreenZone.NULL;
	ScreenZone m_currentTouch = ScreenZone.NULL;
	
	/// <summary>
	/// Radius in pixels around the screen centre inside which a touch blocks instead of attacking:
	/// one sixteenth of the width, e.g. 120 px on a 1920-wide screen.
	/// </summary>
	float m_blockDistance;
	Vector3 m_middle;
	Vector3 m_TOP;
	Vector3 m_TOPRIGHT;
	Vector3 m_TOPLEFT;
	Vector3 m_MIDDLERIGHT;
	Vector3 m_MIDDLELEFT;
	Vector3 m_BOTTOM;
	Vector3 m_BOTTOMRIGHT;
	Vector3 m_BOTTOMLEFT;
	
	float m_width;
	float m_height;
	
	/// <summary>
	/// Set by SpecialAttack and cleared through SetWillAOEAttack; while set, TappingCounter ignores
	/// all touches.
	/// </summary>
	bool m_willPerformAOEAttack = false;

	void Start()
	{	
		m_direction = Vector3.zero;
		
		m_width = Screen.width;
		m_height = Screen.height;
		
        // Screen centre on the x-z plane; touches (x, y) are mapped to (x, 0, y) to compare
        // against it, so screen up is +z.
        m_middle = new Vector3(m_width / 2, 0, m_height / 2);
        m_TOP = new Vector3(0, 0, 1);
        m_TOPRIGHT = new Vector3(1, 0, 1);
        m_TOPLEFT = new Vector3(-1, 0, 1);
        m_MIDDLERIGHT = new Vector3(1, 0, 0);
        m_MIDDLELEFT = new Vector3(-1, 0, 0);
        m_BOTTOM = new Vector3(0, 0, -1);
        m_BOTTOMRIGHT = new Vector3(1, 0, -1);
        m_BOTTOMLEFT = new Vector3(-1, 0, -1);
		
		m_blockDistance = m_width / (16);
		
		m_transform = transform;		
	}
	
	/// <summary>
	/// Touch handling is skipped while timeScale is zero, which also keeps TappingCounter from
	/// dividing by it.
	/// </summary>
	void Update()
	{
		if(!m_gameStarted || m_player.IsPaused() || m_player.IsDead() || m_player.IsOnAKillingSpree())
			return;
		
		// Count every tap time. Required to count double taps
		if(Time.timeScale != 0.0f)
			TappingCounter();
		
		// Reset the combo when a single attack is missed
		if(m_staff.IsActive() && !m_staff.Hit() && !m_animation.IsSimpleAttacking())
			m_player.ResetComboGUI();
	}
	
	/// <summary>
	/// The window shrinks by deltaTime / timeScale, e.g. 0.02 per 0.01 s frame at timeScale 0.5, so
	/// it lasts about 0.3 s of real time. Returning early while a double attack plays makes two
	/// held fingers start it once, not every frame.
	/// </summary>
	void TappingCounter()
	{
		// Ignore all touch if performing an attack that cannot be cancelled
		if(m_willPerformAOEAttack || m_animation.IsPerformingSpecialAttack() || m_player.IsOnAKillingSpree() || m_animation.IsPerformingDoubleAttack())
			return;
		
		// Count time between two taps to capture double taps of the same region
		if(m_tapTimeWindow > 0.0f)
			m_tapTimeWindow -= (Time.deltaTime / Time.timeScale);
		else
			m_tapCount = 0;
		
		m_count = Input.touchCount;
		
		// No finger on screen
		if(m_count == 0)
		{
			// Unlatching when no finger is down lets the next touch count as new even if its
			// finger id is reused.
			Reset();
			return;
		}
		
		// New finger latched, calculate the direction
		Touch singleTouch = Input.GetTouch(0);
		
		// Only the first touch's position is used, also for two-finger double attacks.
		Vector3 touchPos = singleTouch.position;
		
		// Taps on GUI buttons never become attacks.
		if(TouchedAButton(touchPos))
			return;
		
		// Special attack
		if(m_count >= 3)
			SpecialAttack();
		else if(m_count == 2)
			DoubleAttack(touchPos);
		else if(m_count == 1 && singleTouch.phase == TouchPhase.Began)
		{			
			// Each finger attacks once when it goes down; a Began touch with the latched id is
			// ignored.
			if(m_lastFingerId == -1 || m_lastFingerId != singleTouch.fingerId)
			{
				m_lastFingerId = singleTouch.fingerId;
									
				// Example: a tap at t = 0 attacks and opens the window; a second tap at t = 0.2
				// raises m_tapCount to 2 and tries a power ball instead. The window is not
				// reopened, so any later tap inside it does the same.
				if(m_tapTimeWindow > 0.0f)
				{
					m_tapCount++;
					
					if(m_tapCount >= 2)
					{
						m_tapCount = 2;
						PowerBallAttack(singleTouch.position);
					}
				}	
				else
				{
					m_tapCount = 1;
					m_tapTimeWindow = ControlManager.m_tapTimeDelta;
					SingleAttack(singleTouch.position);
				}
		
				if(m_lastFingerId == singleTouch.fingerId)
				{
					if(singleTouch.phase == TouchPhase.Ended || singleTouch.phase == TouchPhase.Canceled)
						Reset();
				}
			}	
		}
	}
	
	bool TouchedAButton(Vector3 touchPos)
	{
		return m_GUIManager.TouchedAButton(touchPos);
	}
	
	void SingleAttack(Vector3 touchPos)
	{	
		// A miss on the previous attack, as Staff reports it, resets the combo and counts a
		// failure before the new attack starts.
		if(!m_staff.LastAttackSucceded()){
			m_player.ResetCombo();		
			m_staff.ActiveDetection();
			m_player.IncrementNbAttacksFailed();
		}

		// Marks the new attack as not yet succeeded; the check above reads that state on the next
		// tap.
		m_staff.SetLastAttack(false);
		m_staff.ReactivateDetection();
		
		ComputeADirectionAndLastZone(touchPos);
		
		// A zero direction means the touch fell in the block zone, so no voice or attack animation
		// plays.
		if(m_direction != Vector3.zero)
		{	
			OSAudioSource audioSource = Instantiate(
                                            m_audioSourcePrefab, 
                                            m_transform.position, 
                                            m_transform.rotation) as OSAudioSource;
			
			// m_attackVoices must hold at least one clip; one is picked at random per attack.
			audioSource.Play(
                        m_attackVoices[ Random.Range(0, m_attackVoices.Length)], 
                        m_volume);
			
			m_animation.Attack(m_direction);
		}
	}

	/// <summary>
	/// Same steps as SingleAttack with a caller-supplied direction, so it skips the block check and
	/// leaves m_lastTouch as it is.
	/// </summary>
	public void KillingSpreeAttack(Vector3 _direction) {
		if(!m_staff.LastAttackSucceded()){
			m_player.ResetCombo();		
			m_staff.ActiveDetection();
			m_player.IncrementNbAttacksFailed();
		}
		
		m_staff.SetLastAttack(false);
		m_staff.ReactivateDetection();		
		
		if(_direction != Vector3.zero)
		{	
			OSAudioSource audioSource = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
            audioSource.Play(
                        m_attackVoices[ Random.Range(0, m_attackVoices.Length)],
                        m_volume);
			
			m_animation.Attack(_direction);
		}
	}
	
	void DoubleAttack(Vector3 touchPos)
	{		
		// Needs at least 2 energy; marking the attack succeeded and hit keeps both the miss check
		// in Update and the next SingleAttack from resetting the combo.
		if(m_player.m_energy >= 2)
		{
			m_staff.SetLastAttack(true);
			m_staff.ReactivateDetection();
			m_staff.SetHit(true);
			
			ComputeADirection(touchPos);
		
			// Clearing the last zone keeps a following tap from pairing with an earlier one for a
			// power ball.
			m_lastTouch = ScreenZone.NULL;
		
				
		    OSAudioSource audioSource = Instantiate(m_audioSourcePrefab, m_transform.position, m_transform.rotation) as OSAudioSource;
			audioSource.Play(m_longAttackVoice, m_volume);
		
			m_animation.DoubleAttack(m_direction);
		}
		else if(!m_needMoreMana.enabled)
		{		
			m_needMoreMana.enabled = true;
			m_needMoreMana.Activate();
		}
	}
	
	void SpecialAttack()
	{
		// Needs full energy and no AOE already under way; it only arms the attack and tells
		// GUIManager, while AOEAttack carries it out.
		if(m_animation.GetActionPhase() != "AOEAttack" && m_player.m_energy >= m_player.m_energyMax)
		{
			m_willPerformAOEAttack = true;
			m_GUIManager.SetPlayerWillAOEAttack(true);
		}
	}
	
	void PowerBallAttack(Vector3 touchPos)
	{
		// Compares this tap's zone with the zone the previous single tap stored: same zone with 1
		// energy throws a ball, no energy shows the warning and falls back to a single attack, a
		// different zone with energy does nothing. E.g. TOPRIGHT then TOPRIGHT throws; TOPRIGHT
		// then TOP does not.
		ComputeADirectionAndCurrentZone(touchPos);
		
		if(m_player.m_energy >= 1 && m_currentTouch == m_lastTouch)
		{	
			m_staff.SetLastAttack(true);
			m_staff.ReactivateDetection();
			m_staff.SetHit(true);
			
			m_player.IncrementNbOfEnergyBallAttack();
			
			m_animation.ThrowEnergyBall(m_direction);
		}
		else if(m_player.m_energy < 1)
		{	
			if(!m_needMoreMana.enabled)
			{
				m_needMoreMana.enabled = true;
				m_needMoreMana.Activate();
			}
			
			SingleAttack(touchPos);
		}	
	}
	
	public void AOEAttack()
	{	
		// Spends the whole energy bar, m_energyMax, at once.
		m_player.UpdateEnergy(-m_player.m_energyMax);
		m_staff.SetLastAttack(true);
		m_staff.ReactivateDetection();
		m_staff.SetHit(true);
		
		// The AOE camera gets 2.0 instead of 1.0 while in slow motion.
		if(m_player.IsInSlowMotion())
			m_cameraManager.ActivateAOECamera(2.0f);
		else
			m_cameraManager.ActivateAOECamera(1.0f);
		
		m_lastTouch = ScreenZone.NULL;
		
		m_animation.AOEAttack();
		m_player.SetGodMode(true);
	}
	
	/// <summary>
	/// Picks one of eight directions by the angle from screen up (+z), 0 to 180 degrees, with the
	/// sign of x choosing right or left; each sector is 45 degrees wide and centred on its
	/// direction. Example: a touch 100 px right of and above centre gives 45 degrees, within 3 ×
	/// 22.5 = 67.5, so TOPRIGHT; a touch straight right has z = 0, takes the lower branch and at 90
	/// degrees gives MIDDLERIGHT.
	/// </summary>
	void ComputeADirection(Vector3 touch)
	{		
		Vector3 touchPosition = new Vector3(touch.x, 0, touch.y);
        Vector3 tmpDirection = touchPosition - m_middle;
				
		float magnitude = tmpDirection.magnitude;
		tmpDirection /= magnitude;

		// Touches closer to the centre than m_blockDistance block and clear m_direction instead of
		// attacking.
		if(magnitude < m_blockDistance)
        {
			m_player.SetBlock(true);
            m_direction = Vector3.zero;
			return;
		}		
		m_player.SetBlock(false);
			
		float angle = Vector3.Angle(tmpDirection, Vector3.forward);		
		
		float ad = 22.5f;
		
		if(tmpDirection.x > 0)
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)				
                    m_direction = m_TOP;
				else if(angle <= 3 * ad)			
				    m_direction = m_TOPRIGHT;
				else if(angle <= 4 * ad)				
				    m_direction = m_MIDDLERIGHT;
			}
			else
			{
				if(angle <= 5 * ad)					
				    m_direction = m_MIDDLERIGHT;				
				else if(angle <= 7 * ad)		
				   m_direction = m_BOTTOMRIGHT;		
				else if(angle <= 8 * ad)			
				    m_direction = m_BOTTOM;
			}		
		}
		else
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)					
				    m_direction = m_TOP;				
				else if(angle <= 3 * ad)				
				    m_direction = m_TOPLEFT;				
				else if(angle <= 4 * ad)				
				    m_direction = m_MIDDLELEFT;		
			}
			else
			{
				if(angle <= 5 * ad)					
				    m_direction = m_MIDDLELEFT;				
				else if(angle <= 7 * ad)		
				    m_direction = m_BOTTOMLEFT;		
				else if(angle <= 8 * ad)			
				    m_direction = m_BOTTOM;
			}		
		}
	}
	
	/// <summary>
	/// Same mapping as ComputeADirection, also storing the zone in m_lastTouch for a later
	/// PowerBallAttack; in the block zone it returns first, so the previous zone stays.
	/// </summary>
	void ComputeADirectionAndLastZone(Vector3 touch)
	{
        Vector3 touchPosition = new Vector3(touch.x, 0, touch.y);
        Vector3 tmpDirection = touchPosition - m_middle;

		float magnitude = tmpDirection.magnitude;
		tmpDirection /= magnitude;
		
	    float angle = Vector3.Angle(tmpDirection, Vector3.forward);
		float ad = 22.5f;	
		
		if(magnitude < m_blockDistance)
        {
			m_player.SetBlock(true);
            m_direction = Vector3.zero;
			return;
		}	
		m_player.SetBlock(false);
		
		if(tmpDirection.x > 0)
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)
				{
                    m_direction = m_TOP;
					m_lastTouch = ScreenZone.TOP;
				}
				else if(angle <= 3 * ad)
				{
				    m_direction = m_TOPRIGHT;
					m_lastTouch = ScreenZone.TOPRIGHT;
				}
				else if(angle <= 4 * ad)
				{
				    m_direction = m_MIDDLERIGHT;
					m_lastTouch = ScreenZone.MIDDLERIGHT;

				}
			}
			else
			{
				if(angle <= 5 * ad)
				{
				    m_direction = m_MIDDLERIGHT;
					m_lastTouch = ScreenZone.MIDDLERIGHT;
				}
				else if(angle <= 7 * ad)
				{
				   m_direction = m_BOTTOMRIGHT;
					m_lastTouch = ScreenZone.BOTTOMRIGHT;
				}
				else if(angle <= 8 * ad)
				{
				    m_direction = m_BOTTOM;
					m_lastTouch = ScreenZone.BOTTOM;
				}
			}		
		}
		else
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)
				{
				    m_direction = m_TOP;
					m_lastTouch = ScreenZone.TOP;
				}
				else if(angle <= 3 * ad)
				{
				    m_direction = m_TOPLEFT;
					m_lastTouch = ScreenZone.TOPLEFT;
				}
				else if(angle <= 4 * ad)
				{
				    m_direction = m_MIDDLELEFT;
					m_lastTouch = ScreenZone.MIDDLELEFT;
				}
			}
			else
			{
				if(angle <= 5 * ad)
				{
				    m_direction = m_MIDDLELEFT;
					m_lastTouch = ScreenZone.MIDDLELEFT;
				}
				else if(angle <= 7 * ad)
				{
				    m_direction = m_BOTTOMLEFT;
					m_lastTouch = ScreenZone.BOTTOMLEFT;
				}
				else if(angle <= 8 * ad)
				{
				    m_direction = m_BOTTOM;
					m_lastTouch = ScreenZone.BOTTOM;
				}
			}		
		}
	}
	
	/// <summary>
	/// Same mapping without a block check, storing the zone in m_currentTouch, so a tap near the
	/// centre still gets a direction.
	/// </summary>
	void ComputeADirectionAndCurrentZone(Vector3 touch)
	{		
		Vector3 touchPosition = new Vector3(touch.x, 0, touch.y);
        Vector3 tmpDirection = touchPosition - m_middle;
				
		float magnitude = tmpDirection.magnitude;
		tmpDirection /= magnitude;
			
		float angle = Vector3.Angle(tmpDirection, Vector3.forward);		
		
		float ad = 22.5f;
		
		if(tmpDirection.x > 0)
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)
				{
                    m_direction = m_TOP;
					m_currentTouch = ScreenZone.TOP;
				}
				else if(angle <= 3 * ad)
				{
				    m_direction = m_TOPRIGHT;
					m_currentTouch = ScreenZone.TOPRIGHT;
				}
				else if(angle <= 4 * ad)
				{
				    m_direction = m_MIDDLERIGHT;
					m_currentTouch = ScreenZone.MIDDLERIGHT;
				}
			}
			else
			{
				if(angle <= 5 * ad)
				{
				    m_direction = m_MIDDLERIGHT;
					m_currentTouch = ScreenZone.MIDDLERIGHT;
				}
				else if(angle <= 7 * ad)
				{
				   m_direction = m_BOTTOMRIGHT;
					m_currentTouch = ScreenZone.BOTTOMRIGHT;
				}
				else if(angle <= 8 * ad)
				{
				    m_direction = m_BOTTOM;
					m_currentTouch = ScreenZone.BOTTOM;
				}
			}		
		}
		else
		{
			if(tmpDirection.z > 0)
			{
				if(angle <= ad)
				{
				    m_direction = m_TOP;
					m_currentTouch = ScreenZone.TOP;
				}
				else if(angle <= 3 * ad)
				{
				    m_direction = m_TOPLEFT;
					m_currentTouch = ScreenZone.TOPLEFT;
				}
				else if(angle <= 4 * ad)
				{
				    m_direction = m_MIDDLELEFT;
					m_currentTouch = ScreenZone.MIDDLELEFT;
				}
			}
			else
			{
				if(angle <= 5 * ad)
				{
				    m_direction = m_MIDDLELEFT;
					m_currentTouch = ScreenZone.MIDDLELEFT;
				}
				else if(angle <= 7 * ad)
				{
				    m_direction = m_BOTTOMLEFT;
					m_currentTouch = ScreenZone.BOTTOMLEFT;
				}
				else if(angle <= 8 * ad)
				{
				    m_direction = m_BOTTOM;
					m_currentTouch = ScreenZone.BOTTOM;
				}
			}		
		}
	}
		
	// Unlatched the finger that touched the screen
	public void Reset()
	{
		m_lastFingerId = -1;
	}

    // When the touch end, verify if it finishes the touch latched
    // If so, the direction is reset
	void LatchedFinger(int fingerId)
	{
		if(m_lastFingerId == fingerId)
			Reset();
	}
	
	ScreenZone GetLastTouchedZone()
	{
		return m_lastTouch;
	}
	
	public bool WillAOEAttack()
	{
		return m_willPerformAOEAttack;
	}
	
	public void SetWillAOEAttack(bool willAOEAttack)
	{	
		m_willPerformAOEAttack = willAOEAttack;
	}
	
	public void SetGameStarted(bool gameStarted)
	{
		// Update ignores all input until this is set to true.
		m_gameStarted = gameStarted;
	}
}
