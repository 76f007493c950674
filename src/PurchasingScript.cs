/*
 * Wraps Unity IAP for the in-app shop. It registers three sample products and seven consumable
 * packs, lets UI buttons request a purchase by product id, and grants each pack when the store
 * reports it through ProcessPurchase. The store controller and extension provider are static and
 * are filled only by the OnInitialized callback. Any instance therefore sees an existing
 * initialization, and every purchase or restore call does nothing but log until that callback has
 * run. Granting a pack turns ads off through the "isAdsoff" key and calls the matching ShopManager
 * offer.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
public class PurchasingScript : MonoBehaviour, IStoreListener
{
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    /// <summary>
    /// These are the ids of the seven purchasable packs. Each one is registered, bought and
    /// recognised by the same string.
    /// </summary>
    public static string MyProduct1 = "5k_pack";
    public static string MyProduct2 = "10k_pack";
    public static string MyProduct3 = "50k_pack";
    public static string MyProduct4 = "100k_pack";
    public static string MyProduct5 = "200k_pack";
    public static string MyProduct6 = "40m100knoads_pack";
    public static string MyProduct7 = "skins_pack";
    /// <summary>
    /// These are the store-specific ids that the generic subscription id maps to on Apple and
    /// Google Play.
    /// </summary>
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// The controller is static so it outlives this component; Start checks it before initializing
    /// again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        // Returns early once both callback results are stored, so calling again after success does
        // not register products twice. A call made while initialization is still pending is not
        // blocked.
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs{
            {kProductNameAppleSubscription, AppleAppStore.Name},
            {kProductNameGooglePlaySubscription, GooglePlay.Name},
        });
        // Each pack id is also passed as its own Apple and Google Play store id, so the same
        // string must exist in both stores. All seven packs are consumable, so each can be bought
        // repeatedly.
        builder.AddProduct(MyProduct1, ProductType.Consumable, new IDs{
            {MyProduct1,AppleAppStore.Name},
            {MyProduct1,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct2, ProductType.Consumable, new IDs{
            {MyProduct2,AppleAppStore.Name},
            {MyProduct2,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct3, ProductType.Consumable, new IDs{
            {MyProduct3,AppleAppStore.Name},
            {MyProduct3,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct4, ProductType.Consumable, new IDs{
            {MyProduct4,AppleAppStore.Name},
            {MyProduct4,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct5, ProductType.Consumable, new IDs{
            {MyProduct5,AppleAppStore.Name},
            {MyProduct5,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct6, ProductType.Consumable, new IDs{
            {MyProduct6,AppleAppStore.Name},
            {MyProduct6,GooglePlay.Name},
        });
        builder.AddProduct(MyProduct7, ProductType.Consumable, new IDs{
            {MyProduct7,AppleAppStore.Name},
            {MyProduct7,GooglePlay.Name},
        });
        // Initialization is asynchronous, and the result arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// Each of these button handlers only forwards its id to BuyProductID.
    /// </summary>
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }  
    public void BuyMyProduct1()
    {
        BuyProductID(MyProduct1);
    }  
    public void BuyMyProduct2()
    {
        BuyProductID(MyProduct2);
    }  
    public void BuyMyProduct3()
    {
        BuyProductID(MyProduct3);
    }    
    public void BuyMyProduct4()
    {
        BuyProductID(MyProduct4);
    }    
    public void BuyMyProduct5()
    {
        BuyProductID(MyProduct5);
    }    
    public void BuyMyProduct6()
    {
        BuyProductID(MyProduct6);
    }    
    public void BuyMyProduct7()
    {
        BuyProductID(MyProduct7);
    }    
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }
    public void BuySubscription()

    {
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// Starts a purchase only when the store is initialized and the id names a product marked
    /// available; otherwise it logs and returns. The outcome is reported later through
    /// ProcessPurchase or OnPurchaseFailed, not by this method.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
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
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring is attempted only on iPhone and macOS players. The callback only logs the
        // outcome, and any restored transactions are delivered through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Storing both values here is what makes IsInitialized true and enables buying and restoring.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    /// <summary>
    /// Nothing is stored on failure, so IsInitialized stays false, and a later Start on another
    /// instance will try again because the controller is still null.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Ids are compared with ordinal, case-sensitive matching, and only the seven packs grant
    /// anything. Each pack sets "isAdsoff" to 1, which makes MainMenu load scenes without going
    /// through AdsHandler, and then calls its ShopManager offer. Complete is returned for every
    /// product, including unrecognised ones, which tells the store the transaction is finished so
    /// it is not delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer1();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
        {
            print("my product2 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer2();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct3, StringComparison.Ordinal))
        {
            print("my product3 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer3();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct4, StringComparison.Ordinal))
        {
            print("my product4 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer4();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct5, StringComparison.Ordinal))
        {
            print("my product5 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer5();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct6, StringComparison.Ordinal))
        {
            print("my product6 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer6();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct7, StringComparison.Ordinal))
        {
            print("my product7 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            ShopManager.Instance.Offer7();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs the store-specific id and the reason; no state changes.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
