using System;
using System.IO;
using System.Reflection;
using UnityEngine.Advertisements;
using Xunit;

// The scripts keep static state: score, isDead, counter, songid and the Instance singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdsTests
{
    public AdsTests()
    {
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
    }

    // What the action prints.
    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString().Trim();
    }

    [Fact]
    public void AdsControllerShowsAnAdOnlyAfterThreeMinutesAndTwoGames()
    {
        var controller = AdsController.Instance;
        // FirstDateTime is a private instance field reached by reflection, so the test can move
        // the start four minutes back instead of waiting.
        var firstDateTime = typeof(AdsController).GetField("FirstDateTime", BindingFlags.Instance | BindingFlags.NonPublic);
        var runs = 0;
        controller.Initialize();
        controller.IncreaseGamesCount();
        Assert.False(controller.IsItTimeToShowAd());
        Assert.Equal("", Output(() => controller.ShowVideoAdIfTimeToShow(() => runs++)));

        controller.Initialize();
        firstDateTime.SetValue(controller, DateTime.Now.AddMinutes(-4));
        // The start time is now old enough, yet the check still fails, so time alone is not
        // enough; the single IncreaseGamesCount below is what turns it true.
        Assert.False(controller.IsItTimeToShowAd());
        Assert.Equal("", Output(() => controller.ShowVideoAdIfTimeToShow(() => runs++)));

        controller.IncreaseGamesCount();
        Assert.True(controller.IsItTimeToShowAd());
        // Trim strips the newline from Console.WriteLine, so one printed line equals its bare text
        // and no output equals an empty string.
        Assert.Equal("Ad video: Finished", Output(() => controller.ShowVideoAdIfTimeToShow(() => runs++)));
        Assert.Equal(1, runs);
        // Showing an ad turns the check false again, so the next ad waits for both conditions
        // anew.
        Assert.False(controller.IsItTimeToShowAd());
    }

    [Fact]
    public void AdsManagerReadinessFollowsTheAdService()
    {
        Assert.True(AdsManager.Instance.IsRewardedVideoAdReady());
        Advertisement.ready = false;
        Assert.False(AdsManager.Instance.IsVideoAdReady());
        Assert.False(AdsManager.Instance.IsRewardedVideoAdReady());
        // Advertisement.Show prints a line even for a Failed result, so empty output shows that
        // ShowVideoAd skips the service when it is not ready.
        Assert.Equal("", Output(AdsManager.Instance.ShowVideoAd));
    }

    [Theory]
    [InlineData(ShowResult.Finished, 1)]
    [InlineData(ShowResult.Skipped, 0)]
    [InlineData(ShowResult.Failed, 0)]
    public void AdsManagerRunsTheActionOnceOnlyWhenTheAdFinishes(ShowResult result, int runsExpected)
    {
        var runs = 0;
        Advertisement.result = result;
        Assert.Equal("Ad video: " + result, Output(() => AdsManager.Instance.ShowVideoAd(() => runs++)));
        // This second show has no action of its own, so a count of one for Finished also shows
        // that the earlier action does not run again.
        Output(AdsManager.Instance.ShowVideoAd);
        Assert.Equal(runsExpected, runs);
    }

    [Fact]
    public void PCBuildIsAlwaysReadyAndLogsItsVideoAd()
    {
        var build = new PCBuild();
        Advertisement.ready = false;
        // PCBuild reports ready even with the service set to not ready, and prints a fixed line
        // instead of calling it.
        Assert.True(build.IsVideoAdReady());
        Assert.True(build.IsRewardedVideoAdReady());
        Assert.Equal("There will be shown video ad", Output(build.ShowVideoAd));
    }
}
