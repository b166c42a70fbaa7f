namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A purchase result with a ProductId and a FinishPurchase call.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // Properties
        string ProductId { get; }

        // Methods
        void FinishPurchase();
    }
}
