namespace GoogleMobileAds.iOS
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Three flags, one per native ad kind; as struct fields they all default to false.
    /// </summary>
    public struct NativeAdTypes
    {
        // Fields
        public bool customTemplateAd;
        public bool appInstallAd;
        public bool contentAd;
    }
}
