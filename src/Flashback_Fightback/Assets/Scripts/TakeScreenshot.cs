/*
 * Persists across scene loads and saves a numbered screenshot every screenShotEvery seconds of
 * real time, skipping any number whose file already exists.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	private int screenshotCount = 0;
	public float screenShotEvery = 0.3f;
	private float m_timer = 0.0f;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update() {
		m_timer += Time.deltaTime/Time.timeScale;
		if(m_timer >= screenShotEvery)
		{
			screenshotCount++;
			string filename = "screenshot" + screenshotCount + ".png"; 
			while(System.IO.File.Exists( filename ))
			{
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png"; 
			}
			Application.CaptureScreenshot(filename);
			m_timer = 0.0f;
		}
	}
}
