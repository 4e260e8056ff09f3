// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), not rebuilt: a rewarded video is
// always ready and, shown, reports the result the stand-in is set to (Finished unless a test sets
// Skipped or Failed).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement: showed " + placementId);
            options.resultCallback(result);
        }
    }
}
