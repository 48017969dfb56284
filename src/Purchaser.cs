/*
 * Connects the game to Unity IAP with one consumable product per coin pack and one non-consumable
 * product for removing ads. Initialize registers the singleton and starts the store connection
 * once. Because the controller is static it survives scene reloads, so later instances apply the
 * ad state directly. Store callbacks then deliver the results: OnInitialized applies the
 * remove-ads receipt, ProcessPurchase grants coins or removes ads, and failures are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener, IInitialiazable {
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// Static, so the store connection outlives any one Purchaser instance; the store counts as
    /// initialized only when both fields are non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private int[] coinsPurchases = new int[] { 20, 60, 150, 400, 900, 2000 };
    private string coinsProductId = "com.meltevio.the_great_escape.coins";
    private string removeAds = "remove_ads";
    private static bool isFirstLaunch = true;

    public int[] CoinsPurchases {
        get { return coinsPurchases; }
    }

    

    public static Purchaser Instance { get; private set; }

    void IInitialiazable.Initialize() {
        Instance = this;

        isFirstLaunch = false;
        if (m_StoreController == null) {
            InitializePurchasing();
        }
        // OnInitialized runs once per store connection, so a store that is already initialized
        // needs the remove-ads state applied here.
        if (IsInitialized()) {
            var adsRemoved = IsProductBought(removeAds);
            if (adsRemoved) {
                AdvertiesmentManager.Instance.RemoveAds();
            }
            if (MainMenu.Instance != null) {
                MainMenu.Instance.SetActiveRemoveAds(!adsRemoved);
            }
        }
    }

    

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Each pack's id is the coins prefix followed by the amount, such as the prefix plus
        // "150". BuyCoins and ProcessPurchase rely on that format.
        foreach (var item in coinsPurchases) {
            builder.AddProduct(coinsProductId + item, ProductType.Consumable);
        }
        builder.AddProduct(removeAds, ProductType.NonConsumable);

        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// A product counts as bought only when it has a receipt, and an unknown id returns false. The
    /// store controller must already be set.
    /// </summary>
    public static bool IsProductBought(string id) {
        var product = m_StoreController.products.WithID(id);
        if (product == null) {
            Console.Instance.WriteLine("product == null is true");
            return false;
        }
        if (product.hasReceipt) {
            return true;
        }
        else {
            return false;
        }
    }

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Purchasing is asynchronous: InitiatePurchase returns at once, and the outcome comes back in
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId) {
        if (IsInitialized()) {
            Product product = m_StoreController.products.WithID(productId);
            Console.Instance.WriteLine("Buying " + productId);
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                
                m_StoreController.InitiatePurchase(product);
                Console.Instance.WriteLine("Available " + productId);
            }
            else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                Console.Instance.WriteLine("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            Console.Instance.WriteLine("BuyProductID FAIL. Not initialized");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        var adsRemoved = IsProductBought(removeAds);
        if (adsRemoved) {
            AdvertiesmentManager.Instance.RemoveAds();
        }
        
        if (MainMenu.Instance!=null) {
            MainMenu.Instance.SetActiveRemoveAds(!adsRemoved);
        }
        Console.Instance.WriteLine("OnInitialized: PASS");
        Debug.Log("OnInitialized: PASS");
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        Console.Instance.WriteLine("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void RemoveAds() {
        if (!IsProductBought(removeAds)) {
            BuyProductID(removeAds);
        }
    }

    /// <summary>
    /// count must be one of the CoinsPurchases amounts; otherwise no product has that id and
    /// BuyProductID logs a failure.
    /// </summary>
    public void BuyCoins(int count) {
        BuyProductID(coinsProductId + count);
    }

    //funtion call if succes
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        string productId = args.purchasedProduct.definition.id;
        Console.Instance.WriteLine("In ProcessPurchase " + productId);
        //check All product in purchase
        if (productId == removeAds) {
            // Each call is wrapped separately, so an exception in one still lets the other run and
            // the purchase still completes.
            try {
                AdvertiesmentManager.Instance.RemoveAds();
            }
            catch (Exception) {
                Console.Instance.WriteLine("Line 166 - error");
            }
            try {
                MainMenu.Instance.SetActiveRemoveAds(false);
            }
            catch (Exception) {
                Console.Instance.WriteLine("Line 174 - error");
            }

        }
        else if (Shop.Instance!=null) {

            // The coin amount is read back from the id: stripping the prefix from the prefix plus
            // "400" leaves "400", so 400 coins are added. When Shop.Instance is null, no coins are
            // added here.
            Shop.Instance.Coins += Convert.ToInt32(productId.Replace(coinsProductId, string.Empty));
        }
        SoundsManager.Instance.CoinsFalling();
        Console.Instance.WriteLine("In ProcessPurchase " + productId + " - success.");
        // Complete tells Unity IAP that the purchase is finished and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        Console.Instance.WriteLine(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Available from the component's context menu in the Inspector; it clears Unity IAP's
    /// transaction log.
    /// </summary>
    [ContextMenu("Reset purchases")]
    public void ClearPurchases() {
        UnityPurchasing.ClearTransactionLog();
    }
}
