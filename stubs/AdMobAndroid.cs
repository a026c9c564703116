// Stand-in for Prime31's AdMob plug-in (AdMobAndroid, AdMobAndroidManager, AdMobAndroidAd): no ad network here, a banner request is answered with failedToReceiveAdEvent a frame later.
using UnityEngine;
using System.Collections.Generic;

public enum AdMobAndroidAd
{
	phone_320x50,
	tablet_300x250
}

public static class AdMobAndroid
{
	public static void init(string publisherId)
	{
	}

	public static void setTestDevices(string[] testDevices)
	{
	}

	public static float getScreenDensity()
	{
		return 1f;
	}

	public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
	{
		AdMobAndroidManager.AnswerNoAd();
	}

	public static void destroyBanner()
	{
	}
}

// On a device it receives the plug-in's messages; here it sends the queued answers in its next Update
public class AdMobAndroidManager : MonoBehaviour
{
// No ad is ever received here
#pragma warning disable 0067
	public static event System.Action receivedAdEvent;
#pragma warning restore 0067
	public static event System.Action<string> failedToReceiveAdEvent;

	private static AdMobAndroidManager s_instance;

	private int m_noAdAnswers;

	private static AdMobAndroidManager Instance()
	{
		if(s_instance == null)
		{
			GameObject managerObject = new GameObject("AdMobAndroidManager");
			DontDestroyOnLoad(managerObject);
			s_instance = managerObject.AddComponent<AdMobAndroidManager>();
		}
		return s_instance;
	}

	internal static void AnswerNoAd()
	{
		Instance().m_noAdAnswers++;
	}

	void Update()
	{
		int answers = m_noAdAnswers;
		m_noAdAnswers = 0;

		for(int i = 0; i < answers; i++)
		{
			if(failedToReceiveAdEvent != null)
				failedToReceiveAdEvent("no ad network");
		}
	}
}
