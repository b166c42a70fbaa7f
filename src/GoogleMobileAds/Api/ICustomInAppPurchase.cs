namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A purchase exposing its ProductId that records a PurchaseResolutionType outcome.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        // Properties
        string ProductId { get; }

        // Methods
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
