/*
 * Connects the Android billing plugin to saved preferences for an ad-removal purchase. OnEnable
 * fills the static EncryptedPlayerPrefs key array if it is empty, initializes billing and
 * subscribes the handlers, and OnDisable removes them. RemoveAds waits for the billing-supported
 * event. A successful purchase writes "purchased" under AdsPurchased, which AdDisplayer polls so
 * it can cut a running ad short. RestorePreviousPurchases asks for a restore only until NewInstall
 * has been saved, which the restore-success handler does.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour {

	public bool m_testMode = true;

	// This is a signal to check if it is the first time the player
	// installs the game. If it is, we don't need to restore previous purchases
	// because there are no previous purchases
	private string m_key_alreadyInstalled = "NewInstall";
	private string m_key_adPurchased = "AdsPurchased";
	
	// Android 
	private string m_android_initPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	private string m_removeAdsKey = "com.n3vgames.dm.removeadverts";
	/// <summary>
	/// Stays false until the plugin raises its billing-supported event, and RemoveAds refuses to
	/// start a purchase before then.
	/// </summary>
	private bool m_isBillingSupported = false;
	
	private void Awake() {
		// The object survives scene loads, so the subscriptions made in OnEnable stay in place
		// across scenes.
		DontDestroyOnLoad(gameObject);
	}
	
	private void OnEnable() {
		// The key array is static and shared, and CameraManager fills it the same way; the null
		// check stops whichever runs second from replacing it.
		if(EncryptedPlayerPrefs.keys == null) {
			EncryptedPlayerPrefs.keys = new string[5];

            EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
			EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
			EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
			EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
			EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
		}


		IABAndroid.init( m_android_initPublicKey );

		// Listen for any In App Purchase events
		IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += PurchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += PurchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += TransactionRestoreFailedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += PurchaseSignatureVerifiedEvent;

	}


	public void RestorePreviousPurchases() {
		// Only TransactionsRestoredEvent saves this key, so a failed restore is tried again on the
		// next call.
		if(EncryptedPlayerPrefs.HasKey(m_key_alreadyInstalled)) {
			return;
		}
		
		Debug.Log("try to restore previous transactions");
		IABAndroid.restoreTransactions();
	}
	
	public void RemoveAds() {
		if(m_isBillingSupported == false) {
			Debug.Log("billing not supported");
			return;	
		}

		// In test mode the real product id is never sent.
		if(m_testMode) {
			IABAndroid.testPurchaseProduct();
				
		}else{
			IABAndroid.purchaseProduct(m_removeAdsKey);
			Debug.Log("Performs a purchase");
		}
	}
	
	private void BillingSupportedEvent( bool isSupported ) {
		m_isBillingSupported = isSupported;
	}

	private void PurchaseCancelledEvent( string productId ) {
		Debug.Log("Purchase Cancelled: " + productId);


	}



	private void PurchaseRefundedEvent( string productId ) {
		Debug.Log("Purchase Refunded " + productId);


	}




	private void PurchaseFailedEvent( string error ) {
		Debug.Log("Purchase Failed: " + error);
	}

	private void TransactionsRestoredEvent() {
		Debug.Log("Transactions Restored");
		
		EncryptedPlayerPrefs.SetInt(m_key_alreadyInstalled, 1);		
	}

	private void TransactionRestoreFailedEvent( string error ) {
		Debug.Log("Transaction Restore failder: " + error);
	}

	private void PurchaseSignatureVerifiedEvent( string signedData, string signature ) {
		Debug.Log("purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature);
	}
	
	private void PurchaseSucceededEvent( string productId ) {

		// Any product id reported as purchased sets the ad-removal flag here; the id check below
		// only adds the log line.
		EncryptedPlayerPrefs.SetString(m_key_adPurchased, "purchased");
		
		if(productId == m_removeAdsKey) {
			EncryptedPlayerPrefs.SetString(m_key_adPurchased, "purchased");

			Debug.Log("Purchase successfull: " + productId);
		}
		
	}
	

	/// <summary>
	/// Detaches each handler added in OnEnable, so a disabled or destroyed instance no longer
	/// receives the plugin's static events.
	/// </summary>
	private void OnDisable() {
		// Remove all event handlers 
			//android
			IABAndroid.init( m_android_initPublicKey );
			IABAndroidManager.billingSupportedEvent -= BillingSupportedEvent;
			IABAndroidManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent -= PurchaseCancelledEvent;
			IABAndroidManager.purchaseRefundedEvent -= PurchaseRefundedEvent;
			IABAndroidManager.purchaseFailedEvent -= PurchaseFailedEvent;
			IABAndroidManager.transactionsRestoredEvent -= TransactionsRestoredEvent;
			IABAndroidManager.transactionRestoreFailedEvent -= TransactionRestoreFailedEvent;
			IABAndroidManager.purchaseSignatureVerifiedEvent -= PurchaseSignatureVerifiedEvent;
		
		
	}
}
