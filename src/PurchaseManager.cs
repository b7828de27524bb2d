/*
 * Sells the one non-consumable remove-ads product through Unity IAP. Awake registers the product
 * and starts initialization. The store answers through OnInitialized, which keeps the controller
 * and extensions, or through OnInitializeFailed, which only logs. Until a successful answer,
 * BuyRemoveAds logs and returns and CheckBuyRemoveAds reports false. A completed purchase comes
 * back through ProcessPurchase, which records it in PlayerProfiler.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The remove-ads purchase over Unity IAP; kept across loads from the loading scene.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>, IStoreListener
{
    public const string RemoveAdsProductId = "remove_ads";

    /// <summary>
    /// Both stay null until the store reports it is initialized, and IsInitialized requires both.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;

    protected override void AwakeSingleton()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(RemoveAdsProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    /// <summary>
    /// Whether the store says the remove-ads product is owned.
    /// </summary>
    public static bool CheckBuyRemoveAds()
    {
        // A missing or still-initializing manager counts as not owned, so callers never wait on
        // the store.
        if (Instance == null || !Instance.IsInitialized())
        {
            return false;
        }
        Product product = Instance.controller.products.WithID(RemoveAdsProductId);
        // For a non-consumable, hasReceipt marks ownership; an unknown id gives null and therefore
        // false.
        return product != null && product.hasReceipt;
    }

    public void BuyRemoveAds()
    {
        if (!IsInitialized())
        {
            Debug.Log("PurchaseManager: the store is not initialized");
            return;
        }
        // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
        controller.InitiatePurchase(RemoveAdsProductId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The controller stays null after a failure, so BuyRemoveAds keeps refusing for the rest
        // of the run.
        Debug.Log("PurchaseManager: store init failed: " + error);
    }

    /// <summary>
    /// A completed remove-ads purchase turns ads off, saves, and rebuilds the main menu as
    /// PlayerProfiler.CheckSaves does.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Other product ids are still completed, with nothing recorded.
        if (e.purchasedProduct.definition.id == RemoveAdsProductId)
        {
            PlayerProfiler.ADDisabled = true;
            // Saved at once so the flag survives a restart.
            PlayerProfiler.SaveToFile();

            var buttonsInMainMenu = FindObjectOfType<ButtonsInMainMenu>();
            // Outside the main menu scene nothing is found, and the flag and the save still stand.
            if (buttonsInMainMenu != null)
            {
                buttonsInMainMenu.Init(true);
            }
        }
        // Complete tells Unity IAP the purchase is fully handled.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("PurchaseManager: purchase failed: " + product.definition.id + " " + reason);
    }
}
