/// <summary>
/// Singleton front for one ad provider; Initialize must run first, since every other method
/// forwards to the provider field it sets. The callback overload stores the action on the provider,
/// which UnityAds runs once when an ad finishes.
/// </summary>
public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    private AdsManager() { }

    AdsProviderBase AdsProvider;

    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }
    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }
    public void ShowVideoAd(System.Action action)
    {
        AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }
    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }
    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }
    private void SetAdsProvider(AdsProvider adsProvider)
    {
        AdsProvider = new UnityAds();
    }
    private event System.EventHandler FinalizeAd;
}
