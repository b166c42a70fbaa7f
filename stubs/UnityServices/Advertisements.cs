// Stand-in for UnityEngine.Advertisements (Unity Ads): an ad is always loaded; a shown ad finishes after one second of unscaled time.
using System;
using Standins;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private const float AdSeconds = 1f;

        public static bool IsReady()
        {
            return IsReady(null);
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            Debug.Log("Advertisement: showing " + placementId);
            ServiceRunner.Post(AdSeconds, () =>
            {
                if (callback != null)
                    callback(ShowResult.Finished);
            });
        }
    }
}
