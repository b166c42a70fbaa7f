namespace GoogleMobileAds.Common
{
    using System;

    /// <summary>
    /// Loads an ad from an AdRequest and raises an event on failure or when a custom native
    /// template ad is loaded.
    /// </summary>
    internal interface IAdLoaderClient
    {
        // Events
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;

        // Methods
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
