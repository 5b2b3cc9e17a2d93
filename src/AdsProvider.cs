/// <summary>
/// Names the ad provider passed to AdsManager.Initialize; it has one value.
/// </summary>
public enum AdsProvider
{
    UnityAds = 0
}
