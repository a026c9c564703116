/*
 * Destroys its GameObject once m_timer seconds of scaled time pass.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {

    public float m_timer = 2;
	
	void Update ()
    {
        m_timer -= Time.deltaTime;

        if (m_timer < 0)
            Destroy(gameObject);
	}
}
