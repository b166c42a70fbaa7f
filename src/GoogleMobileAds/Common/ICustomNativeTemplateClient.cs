namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads a custom native template ad: template id, asset names, and text or image bytes by key.
    /// It also performs clicks and records impressions.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        // Methods
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
