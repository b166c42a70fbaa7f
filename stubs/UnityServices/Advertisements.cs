// Stand-in for UnityEngine.Advertisements (Unity Ads): an ad is always loaded; a shown ad ends after one second of unscaled time, finished unless a test set another result.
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

        // Test-facing: how the next shown ads end (a viewer who skips or a failed show).
        public static ShowResult TestResult = ShowResult.Finished;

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
                    callback(TestResult);
            });
        }
    }
}
