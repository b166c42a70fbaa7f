namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Checks a SKU with IsValidPurchase, takes completed IInAppPurchaseResult objects, and exposes
    /// an Android public key string.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        // Methods
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        // Properties
        string AndroidPublicKey { get; }
    }
}
