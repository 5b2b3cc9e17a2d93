/*
 * Ad provider backed by the Unity Ads SDK, using the "video" placement for ads and "rewardedVideo"
 * for rewarded readiness; IsBeingShown keeps a second ad from starting while one plays.
 */
using UnityEngine.Advertisements;

public class UnityAds : AdsProviderBase
{
    public UnityAds() { }

    const string RewardedVideoId = "rewardedVideo";
    const string VideoId = "video";

    public override void ShowVideoAd()
    {
        if (!IsVideoAdReady())
        {
            return;
        }

        IsBeingShown = true;

        var options = new ShowOptions() { resultCallback = HandleShowResult };
        Advertisement.Show(VideoId, options);
    }
    public override bool IsRewardedVideoAdReady()
    {
        return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
    }
    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId) && !IsBeingShown;
    }
    /// <summary>
    /// The flag clears on every result, but FinalizeAd runs only when the ad finished; after a skip
    /// or failure the callback stays stored.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        IsBeingShown = false;
        switch (result)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Finished:
                OnFinalizeAd();
                break;
            case ShowResult.Skipped:
                break;
        }
    }
}
