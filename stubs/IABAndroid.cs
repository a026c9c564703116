// Stand-in for Prime31's Google Play billing plug-in (IABAndroid, IABAndroidManager): the store answers unpaid, through the manager's events a frame after each call.
using UnityEngine;
using System.Collections.Generic;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		IABAndroidManager.AnswerBillingSupported();
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.AnswerPurchase(productId);
	}

	public static void testPurchaseProduct()
	{
		// Google Play always completes this test product; here it is cancelled like any other
		// unless a test asked for a paid purchase.
		IABAndroidManager.AnswerPurchase("android.test.purchased");
	}

	public static void restoreTransactions()
	{
		IABAndroidManager.AnswerTransactionsRestored();
	}
}

// On a device it receives the plug-in's messages; here it sends the queued answers in its next Update
public class IABAndroidManager : MonoBehaviour
{
	public static event System.Action<bool> billingSupportedEvent;
	public static event System.Action<string> purchaseSucceededEvent;
	public static event System.Action<string> purchaseCancelledEvent;
	public static event System.Action transactionsRestoredEvent;
// The store here never refunds, fails a restore or verifies a signature
#pragma warning disable 0067
	public static event System.Action<string> purchaseRefundedEvent;
	public static event System.Action<string> purchaseFailedEvent;
	public static event System.Action<string> transactionRestoreFailedEvent;
	public static event System.Action<string, string> purchaseSignatureVerifiedEvent;
#pragma warning restore 0067

	private static IABAndroidManager s_instance;

	private List<System.Action> m_answers = new List<System.Action>();
	private bool m_nextPurchasePaid;

	// For tests only: the next purchase is paid
	public static void AnswerNextPurchasePaid()
	{
		Instance().m_nextPurchasePaid = true;
	}

	private static IABAndroidManager Instance()
	{
		if(s_instance == null)
		{
			GameObject managerObject = new GameObject("IABAndroidManager");
			DontDestroyOnLoad(managerObject);
			s_instance = managerObject.AddComponent<IABAndroidManager>();
		}
		return s_instance;
	}

	internal static void AnswerBillingSupported()
	{
		Instance().m_answers.Add(() =>
		{
			if(billingSupportedEvent != null)
				billingSupportedEvent(true);
		});
	}

	// Unpaid unless a test asked for the next purchase to be paid
	internal static void AnswerPurchase(string productId)
	{
		IABAndroidManager manager = Instance();
		if(manager.m_nextPurchasePaid)
		{
			manager.m_nextPurchasePaid = false;
			manager.m_answers.Add(() =>
			{
				if(purchaseSucceededEvent != null)
					purchaseSucceededEvent(productId);
			});
		}
		else
		{
			manager.m_answers.Add(() =>
			{
				if(purchaseCancelledEvent != null)
					purchaseCancelledEvent(productId);
			});
		}
	}

	// Nothing was bought, so nothing is restored
	internal static void AnswerTransactionsRestored()
	{
		Instance().m_answers.Add(() =>
		{
			if(transactionsRestoredEvent != null)
				transactionsRestoredEvent();
		});
	}

	void Update()
	{
		if(m_answers.Count == 0)
			return;

		List<System.Action> answers = m_answers;
		m_answers = new List<System.Action>();
		foreach(System.Action answer in answers)
			answer();
	}
}
