namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for a specific CustomNativeTemplateAd client instance.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Text and image assets are looked up by string key, and GetAvailableAssetNames lists the
        /// names.
        /// </summary>
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
