// Stand-in for Unity Ads (UnityEngine.Advertisements), which cannot be had here: no ad is played;
// a show prints a line and reports the result that the host set, at once.
using System;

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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// The host's side: whether every placement is ready, and how a shown ad ends.
        /// </summary>
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => ready;

        /// <summary>
        /// Shows an ad of the placement; one that is not ready fails.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            var shown = ready ? result : ShowResult.Failed;
            Console.WriteLine("Ad " + placementId + ": " + shown);
            showOptions.resultCallback(shown);
        }
    }
}
