/// <summary>
/// Destroys a particle effect after m_dieTime seconds of scaled time, moving it each frame with the
/// GameObject given to SetFollow; with no followed object, never set or destroyed, its emitter
/// stops emitting.
/// </summary>
public class PFXTimed : UnityEngine.MonoBehaviour
{
	public float m_dieTime = 10.0f;

	float m_dieTimer = 0;
	
    UnityEngine.GameObject m_follow;

    public void SetFollow(UnityEngine.GameObject a_follow)
    {
        m_follow = a_follow;
    }


    void Update()
    {
        m_dieTimer += 1.0f * UnityEngine.Time.deltaTime;

        if (m_dieTimer > m_dieTime)
        {
            Kill();
        }

        if (m_follow)
        {
            transform.position = m_follow.transform.position;
        }
        else
        {
			particleEmitter.emit = false;            
        }
    }

    void Kill()
    {
		UnityEngine.Object.Destroy(particleEmitter);
        UnityEngine.Object.Destroy(gameObject);
        UnityEngine.Object.Destroy(this);
    }
}
