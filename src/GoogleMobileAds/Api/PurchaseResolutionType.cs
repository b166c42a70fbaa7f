namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Outcomes for ICustomInAppPurchase.RecordResolution; Failure is zero and so the default.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure = 0,
        Success = 1,
        Cancelled = 2,
        InvalidProduct = 3,
    }
}
