/*
 * Wraps Unity IAP. On Start it registers every product in inapps, the coin packs as consumables
 * and the rest as non-consumables, and it stores the controller once initialization succeeds.
 * Screens call buy with their own GameObject and an index into inapps; the store then calls
 * ProcessPurchase, which sends PurchaseSuccessfully with the product id to that GameObject and its
 * parents. The object survives scene loads as a singleton and the controller fields are static, so
 * initialization runs once per app run.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class InappsIds {
    public string Id;

    public bool isConsumable;
}

public class Purchaser : MonoBehaviour, IStoreListener {
    private static Purchaser _instance;
    /// <summary>
    /// Both stay null until OnInitialized; IsInitialized checks both, and purchase and restore
    /// requests are refused until then.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// Order matters, because screens pass positions in this array: 0 is phgc_removeads, 4 to 7 are
    /// the four coin packs and 8 is phgc_buygame.
    /// </summary>
    public InappsIds[] inapps = {
        new InappsIds { Id = "phgc_removeads" },
        new InappsIds { Id = "phgc_bikes" },
        new InappsIds { Id = "phgc_guns" },
        new InappsIds { Id = "phgc_levels" },
        new InappsIds { Id = "phgc_buycoinsone", isConsumable = true },
        new InappsIds { Id = "phgc_buycoinstwo", isConsumable = true },
        new InappsIds { Id = "phgc_buycoinsthree", isConsumable = true },
        new InappsIds { Id = "phgc_buycoinsfour", isConsumable = true },
        new InappsIds { Id = "phgc_buygame" },
        new InappsIds { Id = "phgc_characters" },
        new InappsIds { Id = "phgc_levels2" },
        new InappsIds { Id = "phgc_chapters" }
    };

    /// <summary>
    /// Remembers which screen started the last purchase; ProcessPurchase sends its result there.
    /// </summary>
    private GameObject fromScript;

    public static Purchaser Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType<Purchaser>();

                if(_instance && _instance.gameObject)
                    DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    private void Awake() {
        Debug.Log("Awake called !" + name);
        if(_instance == null) {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            if(_instance != this) Destroy(gameObject);
        }
    }


    private void Start() {
        // Skipped when an earlier instance already initialized, since the controller is static.
        if(m_StoreController == null) InitializePurchasing();
    }


    public void InitializePurchasing() {
        if(IsInitialized()) return;

        var builder =
        ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for(var i = 0; i < inapps.Length; i++)
            if(inapps[i].isConsumable)
                builder.AddProduct(inapps[i].Id, ProductType.Consumable);
            else
                builder.AddProduct(inapps[i].Id, ProductType.NonConsumable);

        // Initialization runs asynchronously; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized() { return m_StoreController != null && m_StoreExtensionProvider != null; }


    /// <summary>
    /// The index is not checked: a value outside 0 to 11 throws IndexOutOfRangeException.
    /// </summary>
    public void BuyInapp(int index) { BuyProductID(inapps[index].Id); }

    public void buy(GameObject script, int id) {
        fromScript = script;
        BuyInapp(id);
    }

    private void BuyProductID(string productId) {
        if(IsInitialized()) {
            var product = m_StoreController.products.WithID(productId);

            // WithID returns null for an id missing from the configured catalog; that case and an
            // unavailable product only log.
            if(product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            } else {
                Debug.Log(
                "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        } else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases() {
        if(!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // An explicit restore is only offered on Apple platforms; on other platforms this just
        // logs.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only reports whether the restore request succeeded; restored products
            // themselves come back through ProcessPurchase.
            apple.RestoreTransactions(result => {
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells the store the purchase is finished, so the consumable coin packs
    /// can be bought again. The receiving screen's PurchaseSuccessfully is what saves the change,
    /// and DontRequireReceiver avoids an error when no component on the path defines that method.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        Debug.LogError(args.purchasedProduct.definition.id);
        fromScript.SendMessageUpwards("PurchaseSuccessfully", args.purchasedProduct.definition.id,
            SendMessageOptions.DontRequireReceiver);

        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs; the screen that asked gets no message, so its buttons keep their state.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
