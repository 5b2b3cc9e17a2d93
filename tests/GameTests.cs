using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

// The game's jobs, played through the scene that the example builds and its typed commands.
public class GameTests
{
    static PianoTilesControl Game => Program.Game;
    static float CameraY => Camera.main.transform.position.y;
    static AudioSource Music => Game.music.GetComponent<AudioSource>();

    static void Start(params string[] args)
    {
        // One theory lowers the frame rate to 30, and the value is static, so it is set back to 60
        // here.
        Time.captureFramerate = 60;
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        PlayerPrefs.SetInt("bestscore", 0);
        songcontrol.songid = 0;
        Program.Setup(args);
    }

    // What the commands print.
    static string Play(params string[] commands)
    {
        return AdsTests.Output(() => commands.ToList().ForEach(Program.Command));
    }

    // Runs frames until a tile is missed.
    static void Die()
    {
        while (!PianoTilesControl.isDead)
        {
            Play("frames 1");
        }
    }

    // Runs frames until a tile is missed, then until the revive or death canvas shows.
    static void Miss()
    {
        Die();
        // The death test shows no canvas after 89 frames and one canvas after 2 more, so 91 frames
        // is enough to reach that point.
        Play("frames 91");
    }

    // Taps every tile as it comes, for that many frames; returns the tiles in the order they came.
    static List<GoUpTile> PlayWell(int frames)
    {
        var tiles = new List<GoUpTile>();
        for (var i = 0; i < frames; i++)
        {
            // Union keeps first-seen order and drops tiles that are already listed, so the list
            // stays in arrival order even when Program.Tiles returns a tile again on a later
            // frame.
            tiles = tiles.Union(Program.Tiles()).ToList();
            // Every collected tile is pressed again on each frame; this relies on a tile scoring
            // only once, as the scoring test asserts.
            tiles.ForEach(t => t.isPressed());
            Play("frames 1");
        }
        return tiles;
    }

    static float Rise()
    {
        var y = CameraY;
        Play("frames 1");
        // The camera's rise over one frame, which is the scroll speed times the frame time.
        return CameraY - y;
    }

    [Fact]
    public void ARoundStartsOnTheFirstTapThenScrollsAndSpawnsTiles()
    {
        Start("normal");
        Play("frames 30");
        // Before the first tap nothing scrolls and no music plays.
        Assert.Equal(0f, CameraY);
        Assert.False(Music.isPlaying);

        Play("tap");
        Assert.True(Music.isPlaying);
        Assert.Equal("small", Game.starttext.GetComponent<Animator>().lastTrigger);
        // The tap's own frame already scrolls, by 7/60: a speed of 7 per second over 1/60 s.
        Assert.Equal(7f / 60f, CameraY, 4);
        Assert.Equal(7.15f / 60f, Rise(), 4);
        PlayWell(179);
        // The speed grows from 7.15 on the frame after the tap to 7.3 about 180 frames, or 3 s,
        // later.
        Assert.Equal(7.3f / 60f, Rise(), 4);

        var tiles = PlayWell(1200);
        Assert.True(tiles.Count > 50);
        for (var i = 1; i < tiles.Count; i++)
        {
            // Consecutive tiles lie 2.5 units apart in height and never share the previous tile's
            // x.
            Assert.Equal(2.5f, tiles[i].transform.position.y - tiles[i - 1].transform.position.y, 3);
            Assert.NotEqual(tiles[i].transform.localPosition.x, tiles[i - 1].transform.localPosition.x);
        }
    }

    [Theory]
    [InlineData("normal", 7f, 12f, 60)]
    [InlineData("hard", 11f, 16f, 60)]
    [InlineData("normal", 7f, 12f, 30)]
    public void SpeedStartsAndStopsGrowingByMode(string mode, float first, float cap, int framerate)
    {
        Start(mode);
        Time.captureFramerate = framerate;
        Play("tap");
        // Speed is per second of game time, so at 30 fps normal mode rises 7/30 on the first
        // frame.
        Assert.Equal(first / framerate, CameraY, 4);
        // 6000 frames is 100 s at 60 fps and 200 s at 30 fps, long enough for the speed to reach
        // its cap: 12 in normal mode, 16 in hard.
        PlayWell(6000);
        Assert.Equal(cap / framerate, Rise(), 3);
    }

    [Fact]
    public void ATileScoresOnceAndTheBestScoreIsSavedOnceBeaten()
    {
        Start();
        PlayerPrefs.SetInt("bestscore", 1);
        // With 1 already saved, the first tile only ties the best, so nothing new is saved. The
        // second press on that tile adds nothing.
        Play("tap", "frames 20", "press", "press");
        Assert.Equal("1", Game.scoretext.text);
        Assert.Equal(1, PlayerPrefs.GetInt("bestscore"));
        Play("frames 21", "press 1");
        Assert.Equal("2", Game.scoretext.text);
        // Beating the best score saves it right away, not at the end of the round.
        Assert.Equal(2, PlayerPrefs.GetInt("bestscore"));
    }

    [Theory]
    [InlineData("ready")]
    [InlineData("off")]
    public void AMissedTileEndsTheRound(string ads)
    {
        Start();
        Play("ads " + ads, "tap");
        Die();
        var missed = Program.Tiles()[0];
        var y = CameraY;
        // On the frame where isDead turns true, the missed tile's diepoint is more than 5 units
        // below the camera.
        Assert.True(missed.diepoint.transform.position.y < y - 5f);
        Assert.Equal("EndGame", missed.GetComponent<Animator>().lastTrigger);
        Assert.False(Music.isPlaying);
        Assert.Equal("Playing sound deathsound", Play("frames 89"));
        Assert.False(Game.revivecanvas.activeSelf || Game.deathcanvas.activeSelf);

        Play("frames 2", "press 1");
        Assert.Equal("Disabled", missed.GetComponent<Animator>().lastTrigger);
        // Two frames later the revive canvas shows if a rewarded ad is ready, and the death canvas
        // shows otherwise.
        Assert.Equal(ads == "ready", Game.revivecanvas.activeSelf);
        Assert.Equal(ads == "off", Game.deathcanvas.activeSelf);
        // The camera stops moving once the round is dead.
        Assert.Equal(y, CameraY);
        Assert.Equal("0", Game.scoretext.text);
    }

    [Fact]
    public void AFinishedRewardedAdRevivesOnceARound()
    {
        Start();
        Play("tap");
        Miss();
        var missed = Program.Tiles()[0];
        Assert.Equal("Ad rewardedVideo: Finished", Play("revive"));
        Assert.False(Game.revivecanvas.activeSelf);
        Assert.True(Game.taptocontinue.activeSelf);
        var y = CameraY;
        Play("frames 30", "tap");
        // Unlike the first tap of a round, the tap that continues after a revive does not scroll
        // in its own frame.
        Assert.Equal(y, CameraY);
        Assert.False(Game.taptocontinue.activeSelf);
        Assert.True(Music.isPlaying);

        Miss();
        Assert.DoesNotContain(missed, Program.Tiles());
        // The second miss goes straight to the death canvas, because a round allows only one
        // revive.
        Assert.False(Game.revivecanvas.activeSelf);
        Assert.True(Game.deathcanvas.activeSelf);
    }

    [Theory]
    [InlineData("skipped")]
    [InlineData("failed")]
    public void AnUnfinishedRewardedAdShowsTheDeathCanvas(string result)
    {
        Start();
        Play("tap");
        Miss();
        Play("ads " + result, "revive");
        Assert.False(Game.revivecanvas.activeSelf);
        Assert.True(Game.deathcanvas.activeSelf);
    }

    [Fact]
    public void DecliningTheReviveShowsTheEndScoreAndBestScore()
    {
        Start();
        PlayerPrefs.SetInt("bestscore", 5);
        Play("tap", "frames 20", "press");
        Miss();
        Play("close");
        Assert.False(Game.revivecanvas.activeSelf);
        Assert.True(Game.deathcanvas.activeSelf);
        // The round scored 1, which does not beat the saved 5, so the best shown is still 5.
        Assert.Equal("1", Game.EndScore.text);
        Assert.Equal("5", Game.bestscore.text);
    }

    [Theory]
    [InlineData(2, "ready", "Ad video: Finished")]
    [InlineData(2, "off", "")]
    [InlineData(1, "ready", "")]
    public void RestartShowsAVideoAdEveryOtherLoadThenBuildsTheSceneAnew(int counter, string ads, string shown)
    {
        Start();
        Play("tap", "frames 20", "press");
        Miss();
        PianoTilesControl.counter = counter;
        Assert.Equal(shown, Play("ads " + ads, "restart"));
        // A shown ad sets the counter back to 1; otherwise the counter grows by one. For example,
        // a counter of 1 shows no ad and becomes 2.
        Assert.Equal(shown == "" ? counter + 1 : 1, PianoTilesControl.counter);
        Play("frames 30");
        Assert.Equal("0", Game.scoretext.text);
        Assert.False(PianoTilesControl.isDead);
        Assert.Equal(0f, CameraY);
        // The best score saved before the restart survives the scene rebuild, because PlayerPrefs
        // lasts for the whole process.
        Assert.Equal(1, PlayerPrefs.GetInt("bestscore"));
    }

    [Theory]
    [InlineData("songs", true, "")]
    [InlineData("normal", false, "Opening URL https://play.google.com/store/apps/developer?id=RenbeVex")]
    public void MoreSongsOpensTheChooserOrTheStorePage(string mode, bool chooser, string url)
    {
        Start(mode);
        // Songs mode opens the chooser and prints nothing; other modes print the store page line
        // and keep the chooser hidden.
        Assert.Equal(url, Play("moresongs"));
        Assert.Equal(chooser, Game.ChooseASongCanvas.activeSelf);
    }

    [Fact]
    public void AChosenSongPlaysAfterARestart()
    {
        Start("songs");
        Color green = new Color(0f, 1f, 0f), red = new Color(1f, 0f, 0f);
        Play("moresongs", "song 2");
        Assert.False(Game.ChooseASongCanvas.activeSelf);
        // The chosen song's button turns green and the others turn red.
        Assert.Equal(new[] { red, red, green }, Game.ChooseASongCanvas.GetComponent<songcontrol>().Songbuttons.Select(b => b.GetComponent<Image>().color));

        Play("restart", "moresongs");
        // The choice outlives the scene rebuild: the music clip is song2 and button 2 is still
        // marked.
        Assert.Equal("song2", Music.clip.name);
        Assert.Equal(green, Game.ChooseASongCanvas.GetComponent<songcontrol>().Songbuttons[2].GetComponent<Image>().color);
    }

    [Fact]
    public void EachThemedPartTakesTheColourOfTheTheme()
    {
        Start("theme", "2");
        // The "2" argument selects index 2 of each themed component's ThemeColors, and the first
        // component found of each kind supplies the expected colour.
        Assert.Equal(Object.FindObjectsOfType<ThemeImage>()[0].ThemeColors[2], GameObject.Find("Background").GetComponent<Image>().color);
        Assert.Equal(Object.FindObjectsOfType<ThemeSprites>()[0].ThemeColors[2], GameObject.Find("Lines").GetComponent<SpriteRenderer>().color);
        Assert.Equal(Object.FindObjectsOfType<ThemeText>()[0].ThemeColors[2], Game.scoretext.color);
        Assert.Equal(Object.FindObjectsOfType<ThemeShadow>()[0].ThemeColors[2], Game.scoretext.GetComponent<Shadow>().effectColor);
    }
}
