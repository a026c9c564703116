/// <summary>
/// Destroys a one-shot particle effect once its emitter has no live particles, skipping the first
/// frame so emission can start; SetFollow makes it track a GameObject.
/// </summary>
public class PFXOneShot : UnityEngine.MonoBehaviour
{
	bool m_init;
	UnityEngine.GameObject m_follow;

    public void SetFollow(UnityEngine.GameObject a_follow)
    {
        m_follow = a_follow;
    }
	
	void Update()
	{
		if(particleEmitter.particleCount <= 0 && m_init)
			Kill();

		m_init = true;
		
		if(m_follow)
		{
			transform.position = m_follow.transform.position;
		}
	}
	
	void Kill()
	{
        UnityEngine.Object.Destroy(particleEmitter);
        UnityEngine.Object.Destroy(gameObject);
        UnityEngine.Object.Destroy(this);
	}
}
