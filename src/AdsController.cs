/*
 * Decides when a video ad may play, using two counters on the singleton: time since the last reset
 * and games played. When both limits are met, ShowVideoAdIfTimeToShow resets them and passes the
 * callback to AdsManager.
 */
using System;
public class AdsController
{
    public static AdsController Instance = new AdsController();
    private AdsController() { GamesCount = 1; FirstDateTime = DateTime.Now; }

    private TimeSpan TimeElapsed;
    private DateTime FirstDateTime;
    private TimeSpan TimeLimit = new TimeSpan(0, 3, 0);
    private const int MandatoryGamesCount = 2;
    private int GamesCount;

    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }
    public bool IsItTimeToShowAd()
    {
        TimeElapsed = DateTime.Now.Subtract(FirstDateTime);
        // Both conditions must hold. For example, 3 min 10 s after a reset with GamesCount 2 gives
        // true, but with GamesCount still 1 it gives false.
        return TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount;
    }
    public void IncreaseGamesCount()
    {
        GamesCount++;
    }
    public void ShowVideoAdIfTimeToShow(Action action)
    {
        if (IsItTimeToShowAd())
        {
            FirstDateTime = DateTime.Now;
            GamesCount = 1;
            AdsManager.Instance.ShowVideoAd(action);
        }
    }
}
