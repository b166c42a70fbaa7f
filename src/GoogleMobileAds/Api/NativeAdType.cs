namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Kinds of native ad; CustomTemplate, value zero, is the only member.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate = 0,
    }
}
