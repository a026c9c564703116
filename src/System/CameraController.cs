/*
 * Moves its object along an iTween path from 0 to 1 at m_speed per second while aiming at the
 * matching point on a second path. OnEnable resets progress and starts a ValueTo tween whose
 * onupdate calls SlideCamera by name. Each SlideCamera call advances progress, places the object
 * and restarts the tween, which keeps the loop going. At the end it can show the fight
 * notification, then disables itself and hands control to CameraManager.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	

	public float m_speed = .2f;

	public Transform[] m_movePath;
	public Transform[] m_lookPath;
	
	
	public float m_percentage = 0.0f;
	
	public CameraManager m_cameraManager;
	public GUIManager m_GUIManager;
	public bool m_fightNotificationAttached = false;
	
	public bool m_drawGizmos = false;
	
	
	private Transform m_transform;
	
	public Texture2D m_fadeTexture;
	
	// Use this for initialization
	void Start () {
		m_transform = transform;
	
	}
	
	
	private void OnEnable() {
		m_percentage = 0.0f;
		m_transform = transform;
		SlideTo (m_percentage);
		
		// fading
		if(gameObject.tag == "MainCamera") {
			iTween.CameraFadeAdd(m_fadeTexture);
			iTween.CameraFadeFrom(iTween.Hash("amount", 0.5f, "time", 2.0f, "oncomplete", "FadingOver", "oncompletetarget", gameObject));
		}
	}	
	
	private void FadingOver() {
		iTween.CameraFadeDestroy();
	}
	
	
	void SlideCamera () {
		if(m_percentage >= 1.0f) {
			iTween.Stop(gameObject);
			return;
		}
		m_percentage += m_speed * Time.deltaTime;
		if(m_percentage >= 1.0f) {
			
			m_percentage = 1.0f;
			iTween.PutOnPath(gameObject, m_movePath, m_percentage);
			m_transform.LookAt(iTween.PointOnPath(m_lookPath, m_percentage));
			
			if(m_fightNotificationAttached) {
				m_GUIManager.ActivateFightNotification();
			}
			
			// This must happen before ActivateMainCamera, because CameraManager notifies
			// GUIManager only when the main controller is already disabled.
			enabled = false;
			m_cameraManager.ActivateMainCamera();
			
		}else {
			iTween.PutOnPath(gameObject, m_movePath, m_percentage);
			m_transform.LookAt(iTween.PointOnPath(m_lookPath, m_percentage));
		}
		
		SlideTo(m_percentage);
	}
	
	
	void SlideTo(float position) {
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", m_percentage, "to", position,
			"easetype", iTween.EaseType.easeInOutCubic, "onupdate", "SlideCamera")
			);
	}
	
	
	
	private void OnDrawGizmos() {
		
		if(m_drawGizmos) {
			iTween.DrawPath(m_movePath, Color.magenta);
			iTween.DrawPath(m_lookPath, Color.cyan);	
		}
	}
}
