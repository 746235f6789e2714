using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class Purchaser : MonoBehaviour, IStoreListener
{
	static string product_NoAds_android = "housepaint.game.noads";
	static string product_NoAds_ios = "housepaint.game.noads";

	static string pNoAds = "";

	public static int didPurchasedNoAds() { 
		int dpWhy = PlayerPrefs.GetInt("purchasedNoAds", 0);
        return dpWhy;
	}

	public static void setPurchasedNoAds(int purchased) {
		PlayerPrefs.SetInt("purchasedNoAds", purchased);
	}

    public delegate void OnPurchaseLoadingActivate(bool activate);
    public static event OnPurchaseLoadingActivate onPurchaseLoadingActivate;

    public delegate void OnPurchaseButtonsRefresh();
    public static event OnPurchaseButtonsRefresh onPurchaseButtonsRefresh;


	// Use this for initialization
	void Start ()
	{
		if (m_StoreController == null)
		{
            InitializePurchasing();
		}
    }

    // Use this for initialization
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        pNoAds = Var.IsIos() ? product_NoAds_ios : product_NoAds_android;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(pNoAds, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	private bool IsInitialized() 
	{ 
		return m_StoreController != null && m_StoreExtensionProvider != null; 
	}


	/*
	Button Functions Go Here
	========================
	*/

	public void BuyRemoveAds()
	{
		BuyProductID(pNoAds);
	}

	/// <summary>
	/// Get the price of a buy button
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public string GetPrice(string productID)
	{
		//Default string if the method doesn't work
		string ret = "BUY";
		//Check to make sure it has been initialized before trying to get the products, this fixes a problem when restarting the app
		//Resulting in this class not being initialized in time
		if (!IsInitialized())
			return ret;
		//Try to get the price of the product passed in
		try
		{
			//First get the product from the store controller
			//Get the metadata from that product. This contains the price of the product.
			//Get the localized price of the product, this is a string with a currency symbol attached.
			string UnityAPIString = m_StoreController.products.WithID(productID).metadata.localizedPriceString;
			//The product will return a blank string if it isn't properly initialized
			//if the string is blank, return the default BUY string
			if (UnityAPIString.Trim() == "")
				return ret;
			else
				//return the fetched string
				return UnityAPIString;
		}
		catch
		{
			//if this fails at any point, return the default BUY string
			return ret;
		}
	}

	void BuyProductID(string productId)
	{
        // If Purchasing has been initialized ...
        if(IsInitialized())  {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)  {
                if (onPurchaseLoadingActivate != null) {
                    onPurchaseLoadingActivate(true);
                }

                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }   else  {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
		else
		{
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			// We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
		

    //  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing has failed to initialize. Check InitializationFailureReason for more information.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{

        if (onPurchaseLoadingActivate != null) {
            onPurchaseLoadingActivate(false);
        }

        Debug.Log("::ProcessPurchase: " + args.purchasedProduct.definition.id);

		if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
		{
            Debug.Log(string.Format("::ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			SayKit.enablePremium();
            SayKit.hideBanner();
            setPurchasedNoAds(1);

            if (onPurchaseButtonsRefresh != null) {
                onPurchaseButtonsRefresh();
            }
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;

	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
        if (onPurchaseLoadingActivate != null) {
            onPurchaseLoadingActivate(false);
        }

        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
