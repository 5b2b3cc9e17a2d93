/// <summary>
/// Base for ad providers: subclasses report readiness and show ads. OnFinalizeAd clears the showing
/// flag, invokes the stored FinalizeAd callback at most once, then drops it.
/// </summary>
public abstract class AdsProviderBase
{
    public System.Action FinalizeAd;

    protected bool IsBeingShown;

    protected AdsProviderBase() { }

    public virtual void Initialize()
    {
        IsBeingShown = false;
    }
    public abstract void ShowVideoAd();
    public abstract bool IsVideoAdReady();
    public abstract bool IsRewardedVideoAdReady();
    public void OnFinalizeAd()
    {
        IsBeingShown = false;
        if(FinalizeAd != null)
        {
            FinalizeAd();
            FinalizeAd = null;
        } 
    }
}
