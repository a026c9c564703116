// Stand-in for the skinned animation of a held weapon (the raccoon's staff, the wolf's claws): in Unity the clip
// swings the weapon's bone into reach; here its collider is on only while one of the named clips plays.
using UnityEngine;

public class Swing : MonoBehaviour
{
	public Animation m_animation;
	public string[] m_clips;

	private void LateUpdate()
	{
		bool swinging = false;
		foreach (string clip in m_clips)
		{
			if (m_animation.IsPlaying(clip))
			{
				swinging = true;
			}
		}
		collider.enabled = swinging;
	}
}
