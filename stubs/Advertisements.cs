// Stand-in for Unity Ads: the rewarded video is always ready and reports that it was watched to
// the end; a test may set another result.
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
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("video ad " + placementId + " " + result);
            showOptions.resultCallback(result);
        }
    }
}
