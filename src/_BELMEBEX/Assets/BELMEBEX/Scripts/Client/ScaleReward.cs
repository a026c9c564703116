/*
 * Bounces the reward button's size, which GUIManager stores. ScaleRewardBackground tweens from the
 * current size to the extra size read in Start. Its completion, ResetRewardButton, tweens back to
 * the normal size, and each step goes to GUIManager through ScaleRewardButton.
 */
using UnityEngine;

public class ScaleReward : MonoBehaviour {
	public GUIManager m_GUIManager;

	public float m_rewardScaleTime = 0.3f;
	
	
	
	private Vector2 m_rewardNormalSize;
	private Vector2 m_rewardExtraSize;
	public iTween.EaseType m_rewardEaseType;
	
	
	
	
	
	
	
	
	// Use this for initialization
	void Start () {
		m_rewardNormalSize = m_GUIManager.GetRewardNormalSize();
		m_rewardExtraSize = m_GUIManager.GetRewardExtraSize();
		
		this.enabled = false;
	}
	

	
	public void ScaleRewardBackground()
	{
		
		
		// Stopping running value tweens lets a repeated call restart the grow from whatever size
		// is current, cancelling a pending shrink.
		iTween.Stop(this.gameObject,"value");
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_GUIManager.GetRewardCurrentSize(),
		                                            "to",m_rewardExtraSize, 
		                                            "easetype",m_rewardEaseType,
		                                            "onupdate", "ScaleRewardButton", 
		                                            "time",m_rewardScaleTime,
		                                            "oncomplete","ResetRewardButton","oncompletetarget",this.gameObject));		
	}
	private void ScaleRewardButton(Vector2 size)
	{
		m_GUIManager.SetRewardSize(size);
	}
	private void ResetRewardButton()
	{
		// Reading the current size again makes the shrink start exactly where the grow ended.
		iTween.ValueTo(this.gameObject, iTween.Hash("from",m_GUIManager.GetRewardCurrentSize(),
		                                            "to",m_rewardNormalSize, 
		                                            "easetype",m_rewardEaseType,
		                                            "onupdate", "ScaleRewardButton", 
		                                            "time",m_rewardScaleTime,
		                                            "oncomplete","Deactivate", "oncompletetarget",this.gameObject));
		

	}
	private void Deactivate()
	{
		this.enabled = false;
	}
}
