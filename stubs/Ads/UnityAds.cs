// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and showing it finishes at once,
// calling the options' result callback with ShowResult.Finished before Show returns.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        /// <summary>The ad is watched to its end at once; without options nobody hears of it.</summary>
        public static void Show(ShowOptions showOptions)
        {
            Debug.Log("[UnityAds] ad shown and finished");
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}
