/*
 * Sets up Unity IAP with two consumable products and one non-consumable, then turns completed
 * purchases into changes on the static Manager state. The controller fields are static, so Start
 * initializes only when no earlier instance has already connected. The store answers through
 * OnInitialized, which fills both fields, and BuyProductID refuses to buy until both are set. The
 * store calls ProcessPurchase for each purchase; it grants the reward, saves, and reports the
 * transaction finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using UnityEngine.Advertisements;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a connection made by one instance is shared by every later instance, which then
    /// skips initialization.
    /// </summary>
    private static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 

	private string non_product = "buy_full_game";
    private string c_product_money = "add_money_game";
    private string c_product_score = "add_score_game";

	public delegate void OnSuccessNonConsumable(PurchaseEventArgs args);
    /// <summary>
    /// Raised only after the full-game product has been processed; subscribers receive the store's
    /// event args unchanged.
    /// </summary>
    public static event OnSuccessNonConsumable OnPurchaseNonConsumable;

	void Start()
    {
        
        if (m_StoreController == null)
        {
            
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 

        builder.AddProduct(c_product_money, ProductType.Consumable);
		builder.AddProduct(c_product_score, ProductType.Consumable);
        builder.AddProduct(non_product, ProductType.NonConsumable);

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed, and
        // purchases attempted before then are refused.
        UnityPurchasing.Initialize(this, builder);  
    }


    private bool IsInitialized()
    {
       
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }    


    /// <summary>
    /// Only index 0 buys the money product; any other value, including negatives or 2, buys
    /// add_score_game.
    /// </summary>
    public void BuyConsumable(int index)
    {
        if(index == 0) {
			BuyProductID(c_product_money);
		}
		else {
			BuyProductID(c_product_score);
		}
    }


    public void BuyNonConsumable() 
    {
        BuyProductID(non_product); 
    }


	private void BuyProductID(string productId)
    {
        
        if (IsInitialized())
        {

            Product product = m_StoreController.products.WithID(productId);

                // WithID gives null for an id outside the configured catalog, so both that case
                // and an unavailable product are refused here.
                if (product != null && product.availableToPurchase)
                {

                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
                    m_StoreController.InitiatePurchase(product); 
                }

                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Ids are compared ordinally and case-sensitively. Every branch, the unrecognized one
    /// included, returns Complete, which tells the store the transaction needs no further
    /// processing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        if (String.Equals(args.purchasedProduct.definition.id, c_product_money, StringComparison.Ordinal))
		{
			// Each money purchase adds 300000 to cash, then refreshes the cash display, saves, and
			// plays the manager's sound.
			Manager.add_no = 1;
			Manager.cash += 300000;
			Manager.isCashUpdate();
			Manager.manager.Save();
			Manager.manager.GetComponent<AudioSource>().Play();
		}
        else if (String.Equals(args.purchasedProduct.definition.id, c_product_score, StringComparison.Ordinal))
		{
			Manager.add_no = 1;
			Manager.fast += 200;
			Manager.isCashUpdate();
			Manager.manager.Save();
			Manager.manager.GetComponent<AudioSource>().Play();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, non_product, StringComparison.Ordinal))
        {
			// The full-game branch sets flags and a PlayerPrefs string, then raises the event;
			// unlike the consumables, it plays no sound.
			Manager.add_no = 1;
			Manager.love = true;
			PlayerPrefs.SetString("correspondence", "vacation");
			Manager.manager.Save();
            OnSuccessNC(args);
        }

        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

	protected virtual void OnSuccessNC(PurchaseEventArgs args) {
		// Subscribers are invoked only when at least one exists, since raising a null event would
		// throw.
		if (PurchaseManager.OnPurchaseNonConsumable != null) {
			PurchaseManager.OnPurchaseNonConsumable(args);
		}
        Debug.Log(non_product + " Buyed!");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason)); 
    }
}
