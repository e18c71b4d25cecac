/*
 * Wraps Unity IAP for three consumable coin packs. One persistent instance survives scene loads;
 * Start begins initialisation once, registering the pack IDs from Utility and receiving
 * OnInitialized or OnInitializeFailed as the IStoreListener. On success the store controller and
 * extensions are kept in static fields, and each pack's localised price string is saved to
 * PlayerPrefs. BuyProduct allows one purchase at a time through IsPurchasing, which also toggles
 * the shop overlay; ProcessPurchase and OnPurchaseFailed clear it, and only a product whose ID
 * matches the stored consumable ID raises OnPurchaseComplete.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class UnityInApp : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Not constant: BuyProduct overwrites it with the requested ID, and ProcessPurchase compares
    /// the purchased ID against it to decide whether to raise OnPurchaseComplete.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// Static so the store connection outlives any one instance; IsInitialized needs both fields
    /// set.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    public static UnityInApp instance;
    private bool isPurchasing = false;

    public event Action<string> OnPurchaseComplete;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }


    void Start()
    {
        // Skips initialisation when a store controller already exists from an earlier instance.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        Debug.Log("Initialise");
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule chooses the store for the platform the game runs on.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Utility.COIN_PACK_1, ProductType.Consumable);
        builder.AddProduct(Utility.COIN_PACK_2, ProductType.Consumable);
        builder.AddProduct(Utility.COIN_PACK_3, ProductType.Consumable);

        // Initialisation is asynchronous; its outcome arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an ID that was not registered with the builder.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // InitiatePurchase returns at once; the outcome comes back through ProcessPurchase
                // or OnPurchaseFailed.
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
            // Clearing the flag hides the overlay and lets another BuyProduct call through.
            IsPurchasing = false;
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is handled only on Apple platforms; everywhere else the call just logs.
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

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // controller.products.all lists every registered product along with its store metadata,
        // which supplies the price strings.
        OnCompleteInitialisation(controller.products.all);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Because kProductIDConsumable holds the ID last passed to BuyProduct, a purchase matches
        // here only when it is the product just requested; the other branches only log.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(args.purchasedProduct.definition.id);
            }
        }

        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 

        IsPurchasing = false;

        // Complete tells the store the purchase is finished so it is not delivered again, and it
        // is returned for every product, recognised or not.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Clearing the flag hides the overlay and allows a new attempt.
        IsPurchasing = false;
    }

    void OnCompleteInitialisation(Product[] allProducts)
    {
        foreach (Product product in allProducts)
        {
            Debug.Log("ID : " + product.definition.id  + " price " + product.metadata.localizedPriceString);
            // Case labels must be compile-time constants, so the Utility pack IDs used here are
            // constants; any other ID only logs.
            switch (product.definition.id)
            {
                case Utility.COIN_PACK_1:
                    // The store's localised price text, such as a currency symbol and amount, is
                    // saved for the shop to show.
                    PlayerPrefs.SetString(Utility.PACK_1_CURRENCY, product.metadata.localizedPriceString);
                    break;
                case Utility.COIN_PACK_2:
                    PlayerPrefs.SetString(Utility.PACK_2_CURRENCY, product.metadata.localizedPriceString);
                    break;
                case Utility.COIN_PACK_3:
                    PlayerPrefs.SetString(Utility.PACK_3_CURRENCY, product.metadata.localizedPriceString);
                    break;
                default:
                    Debug.Log("Product not found");
                    break;
            }
        }
    }


    public bool IsPurchasing
    {
        get
        {
            return isPurchasing;
        }
        set
        {
            isPurchasing = value;
            // The overlay is touched only while ShopController.instance is set, so the flag can
            // change when the shop scene is not loaded.
            if (ShopController.instance != null)
            {
                if (isPurchasing)
                {
                    ShopController.instance.overlay.SetActive(true);
                }
                else
                {
                    ShopController.instance.overlay.SetActive(false);
                }
            }
        }
    }



    public void BuyProduct(string productId)
    {
        if (!IsPurchasing)
        {
            IsPurchasing = true;
            // Storing the requested ID here is what lets ProcessPurchase recognise this purchase
            // as the one to report.
            kProductIDConsumable = productId;
            BuyProductID(productId);
        }
        else
        {
            Debug.Log("Already one item is in processing");
        }
    }
}
