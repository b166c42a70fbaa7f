namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Handler that receives an ICustomInAppPurchase through ProcessInAppPurchase.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        // Methods
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
