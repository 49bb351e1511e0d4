/*
 * Runs store purchases and restores through an Sdkbox.IAP found in the scene, shows a wait popup
 * while a transaction is open, and unlocks the no-ads product. A purchase or restore stores the
 * caller's callback and sets pPrgCtrl to FadeIn; Update then requests a spinner popup, waits, and
 * dismisses it on FadeOut. The public on... handlers take the store's results. Each ending handler
 * sets the status, applies any purchase, reports cRESULT_OK or cRESULT_FAILED to the callback, and
 * ends the transaction, which clears the callback and starts the fade out. Only one transaction is
 * held, so a new one replaces the stored callback.
 */
using System;
using UnityEngine;

public class clIAPManager : MonoBehaviour
{
	public const int cRESULT_OK = 1;
	public const int cRESULT_FAILED = 2;

	public enum enPrgCtrl
	{
		Null,
		
		FadeIn,
		PopUp,
		FadeOut
	}

	public enum enTransaction
	{
		None,

		Purchasing,
		Purchased,
		Failed,
		Restoring,
		Restored
	}

	public struct stTransaction
	{
		public Action<int> pCallback;
		public enTransaction pStatus;
		public string pMsg;
	}

	public static readonly string cPRODUCT_NOADS = "noads";

	private enPrgCtrl pPrgCtrl;

	private stTransaction pTransaction;
	/// <summary>
	/// ID of the spinner popup, kept so FadeOut dismisses that same popup.
	/// </summary>
	private int pPopUpID;

	// Product Manager
	private Sdkbox.IAP _iap;

	private readonly string cSTATUS_MSG_PURCHASING = "Product purchasing...";
	private readonly string cSTATUS_MSG_PURCHASED = "Product purchased!";
	private readonly string cSTATUS_MSG_FAILED = "Transaction failed!";
	private readonly string cSTATUS_MSG_RESTORE = "Products restored!";

	/// <summary>
	/// Set by any restored product during a restore, then read and cleared by onRestoreComplete.
	/// </summary>
	private bool pRestore;

#region Private Methods

	private void mInitiate()
	{
		// An Sdkbox.IAP must exist in the scene by Start. Otherwise store calls are skipped and a
		// transaction fails at once.
		_iap = GameObject.FindObjectOfType<Sdkbox.IAP>();
		
		if (_iap == null)
		{
			Debug.Log("Failed to find IAP instance");
		}
	}

	public void mGetProducts()
	{
		if (_iap != null)
		{
			Debug.Log("About to getProducts, will trigger onProductRequestSuccess event");
			_iap.getProducts();
		}
	}

	public void mPurchaseProduct(string aProduct, Action<int> aCallback)
	{
		// An empty or null product name starts nothing, so the callback is never called.
		if (!string.IsNullOrEmpty(aProduct))
		{
			mTransactionStart(aCallback);
			
			// Product Manager
			if (_iap != null)
			{
				Debug.Log("About to purchase " + aProduct);
				_iap.purchase(aProduct);
			}
			// With no store in the scene the transaction fails at once, so no wait is left open.
			else onFailure(null, "No IAP instance");
		}
	}

	public void mRestoreTransactions(Action<int> aCallback)
	{
		mTransactionStart(aCallback);
		
		// Product Manager
		if (_iap != null)
		{
			Debug.Log("About to restore");
			_iap.restore();
		}
		else onRestoreComplete("No IAP instance");
	}

	/// <summary>
	/// Restores with no callback or popup; restored products are still applied through onRestored.
	/// </summary>
	public void mRestoreTransactions()
	{
		// Product Manager
		if (_iap != null)
		{
			Debug.Log("About to restore");
			_iap.restore();
		}
	}

	private void mApplyPurchase(string aProduct)
	{
		// Ordinal comparison, so the name must match exactly, case included; other products are
		// ignored.
		if (string.CompareOrdinal(aProduct, cPRODUCT_NOADS) == 0)
		{
			// Hides the banner now if an ad manager exists, then records and saves the no-ads
			// flag.
			if (clGameRefs.pAdManager != null) clGameRefs.pAdManager.mHideBanner();

			clGameRefs.pProfileManager.mSetNoAds();

			clGameRefs.pProfileManager.mSaveData();

			return;
		}
	}

	private void mTransactionStart(Action<int> aCallback)
	{
		pTransaction.pCallback = aCallback;
		pTransaction.pStatus = enTransaction.Purchasing;
		pTransaction.pMsg = cSTATUS_MSG_PURCHASING;

		pPrgCtrl = enPrgCtrl.FadeIn;
	}

	private void mTransactionStatus(enTransaction aStatus, string aMsg)
	{
		pTransaction.pStatus = aStatus;
		pTransaction.pMsg = aMsg;
	}

	private void mTransactionEnd()
	{
		pTransaction.pCallback = null;
		pTransaction.pStatus = enTransaction.None;
		pTransaction.pMsg = string.Empty;
		
		pPrgCtrl = enPrgCtrl.FadeOut;
	}

	private void mTransactionCallback(int aResult)
	{
		if (pTransaction.pCallback != null) pTransaction.pCallback(aResult);
	}

#endregion

#region MonoBehaviour Methods

	void Awake()
	{
		clGameRefs.pIAPManager = this;
	}

	void Start()
	{
		mInitiate();
	}

	void Update()
	{
		switch(pPrgCtrl)
		{
			case enPrgCtrl.FadeIn:
			{
				// The popup is requested here, on the frame after the transaction starts, with a
				// localized title and message.
				pPopUpID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, clLocStrings.cLST_POPUP_TITLE_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_CONNECTING_TO_THE_STORE[clGameData.pLocalization.pLanguageIdx], string.Empty, false, 0f);
				
				pPrgCtrl = enPrgCtrl.PopUp;
				break;
			}

			case enPrgCtrl.PopUp:
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					// Back on Android closes only the popup; the transaction stays open, and a
					// later store result still reaches the callback.
					if (Input.GetKeyDown(KeyCode.Escape)) pPrgCtrl = enPrgCtrl.FadeOut;
				}
				break;
			}

			case enPrgCtrl.FadeOut:
			{
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(pPopUpID);

				pPrgCtrl = enPrgCtrl.Null;
				break;
			}
		}
	}
#endregion

	public void onInitialized(bool status)
	{
		Debug.Log("PurchaseHandler.onInitialized " + status);
	}
	
	public void onProductRequestSuccess(Sdkbox.Product[] products)
	{
		foreach (Sdkbox.Product product in products)
		{
			Debug.Log("Product: " + product.name + " price: " + product.price);
		}
		
	}
	
	public void onProductRequestFailure(string message)
	{
		Debug.Log("IAPManager.onProductRequestFailure: " + message);
	}
	
	public void onSuccess(Sdkbox.Product product)
	{
		Debug.Log("PurchaseHandler.onSuccess: " + product.name);

		mTransactionStatus(enTransaction.Purchased, cSTATUS_MSG_PURCHASED);
		mApplyPurchase(product.name);
		// The callback runs before mTransactionEnd, because mTransactionEnd clears it.
		mTransactionCallback(cRESULT_OK);
		mTransactionEnd();
	}
	
	public void onFailure(Sdkbox.Product product, string message)
	{
		Debug.Log("PurchaseHandler.onFailure " + message);
		
		mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);
		mTransactionCallback(cRESULT_FAILED);
		mTransactionEnd();
	}
	
	public void onCanceled(Sdkbox.Product product)
	{
		Debug.Log("IAPManager.onCanceled product: " + product.name);
		
		mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);
		mTransactionCallback(cRESULT_FAILED);
		mTransactionEnd();
	}

	public void onRestored(Sdkbox.Product product)
	{
		pRestore = true;
		
		mApplyPurchase(product.name);
		
		Debug.Log("IAPManager.onRestored: " + product.name);
	}
	
	public void onRestoreComplete(string message)
	{
		Debug.Log("IAPManager.onRestoreComplete: " + message);

		// A restore that brought back no product is reported as failed.
		if (pRestore)
		{
			mTransactionStatus(enTransaction.Restored, cSTATUS_MSG_RESTORE);
			mTransactionCallback(cRESULT_OK);
			mTransactionEnd();
		}
		else
		{
			mTransactionStatus(enTransaction.Failed, cSTATUS_MSG_FAILED);
			mTransactionCallback(cRESULT_FAILED);
			mTransactionEnd();
		}
		
		pRestore = false;
	}
}
