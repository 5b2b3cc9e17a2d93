/*
 * Runs the game from the console: Setup turns the arguments into mode flags and a theme index,
 * registers BuildMain as the builder of scene "Main", and asks for that scene to load. Main then
 * prints the theme colours and a status line, and reads commands until input ends, printing Status
 * after each one. Command turns a word into a mouse press, a call on the game, an ad outcome or a
 * run of frames. Game is looked up again on each use because a scene load replaces every object.
 * The flags must be set before BuildMain runs, since it copies them into the new
 * PianoTilesControl.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Object = UnityEngine.Object;

// Does the engine's part for the game: builds scene "Main" in code, runs its frames, and turns
// typed commands into the player's taps and clicks, printing a status line after each.
public static class Program
{
    const string Usage = "commands: tap | press [K] | frames N | revive | close | restart | moresongs | song N | ads ready|off|finished|skipped|failed";
    static bool NormalMode, HardMode, MultipleSongsMode;
    static int ThemeID;

    public static void Main(string[] args)
    {
        Setup(args);
        Console.WriteLine(Themes());
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Status());
        }
    }

    // Takes the inspector's settings from the arguments (normal, hard, songs, theme N), then
    // loads scene "Main" and starts it.
    public static void Setup(params string[] args)
    {
        NormalMode = args.Contains("normal");
        HardMode = args.Contains("hard");
        MultipleSongsMode = args.Contains("songs");
        var theme = Array.IndexOf(args, "theme");
        // Example: the arguments "hard theme 2" give HardMode true and ThemeID 2; without "theme"
        // the ID is 0.
        ThemeID = theme >= 0 ? int.Parse(args[theme + 1]) : 0;
        SceneManager.AddScene("Main", BuildMain);
        SceneManager.LoadScene("Main");
        // LoadScene only marks the load as pending, and the scene is built at the end of the first
        // RunFrame; Frame sees Game change from null and runs a second frame so that Start runs.
        Frame();
    }

    /// <summary>
    /// Only active objects are searched, so this is null when the scene has no active
    /// PianoTilesControl.
    /// </summary>
    public static PianoTilesControl Game => Object.FindObjectsOfType<PianoTilesControl>().FirstOrDefault();

    // The live tiles, lowest first.
    public static GoUpTile[] Tiles() => Object.FindObjectsOfType<GoUpTile>().OrderBy(t => t.transform.position.y).ToArray();

    // Builds scene "Main": blank placeholders stand for the art, named clips for the sounds.
    public static void BuildMain()
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<ThemeControl>().ThemeID = ThemeID;
        var background = new GameObject("Background");
        background.AddComponent<Image>();
        background.AddComponent<ThemeImage>().ThemeColors = Palette(1f);
        var lines = new GameObject("Lines");
        lines.AddComponent<SpriteRenderer>();
        lines.AddComponent<ThemeSprites>().ThemeColors = Palette(0.5f);

        // A world-space canvas on which one row of 356.79 is 2.5 world units.
        var canvas = new GameObject("Canvas");
        // Transform.position multiplies a child's local position by this scale, so a tile at local
        // x 270 sits at about 1.89 world units.
        canvas.transform.localScale = new Vector3(2.5f / 356.79f, 2.5f / 356.79f, 1f);

        // The tile prefab is an asset, not a scene object: only its copies play.
        var tile = new GameObject("Tile");
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        tile.AddComponent<Animator>();
        // Instantiate repoints any field that refers to the original object, so each copy's
        // diepoint refers to that copy.
        tile.AddComponent<GoUpTile>().diepoint = tile;
        // Destroy only removes the object from the scene list; game.tile still holds it, and
        // Instantiate can still copy it into the scene.
        Object.Destroy(tile);

        var songs = Enumerable.Range(0, 3).Select(i => new AudioClip { name = "song" + i }).ToArray();
        var music = new GameObject("Music");
        music.AddComponent<AudioSource>().clip = songs[0];

        var control = new GameObject("PianoTilesControl");
        control.AddComponent<AudioSource>();
        var game = control.AddComponent<PianoTilesControl>();
        game.NormalMode = NormalMode;
        game.HardMode = HardMode;
        game.MultipleSongsMode = MultipleSongsMode;
        game.deathsound = new AudioClip { name = "deathsound" };
        game.songs = songs;
        game.music = music;
        game.Canvasm = canvas;
        // Status reports a tile's column as its index in this array, so a tile at any other x
        // shows -1.
        game.positions = new[] { -270f, -90f, 90f, 270f };
        game.tile = tile;
        game.scoretext = NewText("ScoreText");
        var score = game.scoretext.gameObject;
        score.AddComponent<ThemeText>().ThemeColors = Palette(0f);
        score.AddComponent<Shadow>();
        score.AddComponent<ThemeShadow>().ThemeColors = Palette(0.25f);
        game.starttext = NewText("StartText").gameObject;
        game.starttext.AddComponent<Animator>();
        game.deathcanvas = new GameObject("DeathCanvas");
        game.EndScore = NewText("EndScore");
        game.bestscore = NewText("BestScore");
        game.revivecanvas = new GameObject("ReviveCanvas");
        game.revivecanvas.AddComponent<CanvasGroup>();
        game.taptocontinue = new GameObject("TapToContinue");
        // An inactive object is skipped by Find and FindObjectsOfType and is left out of Status
        // until it is activated.
        game.taptocontinue.SetActive(false);

        game.ChooseASongCanvas = new GameObject("ChooseASongCanvas");
        var chooser = game.ChooseASongCanvas.AddComponent<songcontrol>();
        chooser.greencolor = new Color(0f, 1f, 0f);
        chooser.redcolor = new Color(1f, 0f, 0f);
        // There is one button per clip, so "song N" accepts 0 to 2.
        chooser.Songbuttons = songs.Select(s => new GameObject("Songbutton " + s.name)).ToArray();
        foreach (var button in chooser.Songbuttons)
        {
            button.AddComponent<Image>();
        }
    }

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    // One plain colour per theme: light, dark and blue.
    static Color[] Palette(float shade) => new[] { new Color(shade, shade, shade), new Color(1f - shade, 1f - shade, 1f - shade), new Color(0f, shade / 2f, 1f) };

    // Runs a frame, and one more after a scene load, so that the new scene has started.
    static void Frame()
    {
        var game = Game;
        PlayerLoop.RunFrame();
        // The references differ only after a load has rebuilt the scene, because objects made
        // during a frame get Start only in the next frame.
        if (Game != game)
        {
            PlayerLoop.RunFrame();
        }
    }

    // All but ads and frames end with a frame.
    public static void Command(string line)
    {
        // The added space makes Split return two parts even for a bare word: "tap" becomes "tap"
        // and "".
        var words = (line.Trim() + " ").Split(' ', 2);
        var argument = words[1].Trim();
        var number = 0;
        // An empty argument counts as numeric with the value 0, so "press" takes the lowest tile
        // and "frames" runs none.
        var numeric = argument == "" || int.TryParse(argument, out number);
        var game = Game;
        // If the scene has no active game, Game is null, so this line and the later calls on game
        // need it to be present.
        var chooser = game.ChooseASongCanvas.GetComponent<songcontrol>();
        switch (words[0])
        {
            case "tap":
                PlayerLoop.PressMouse();
                break;
            case "press" when numeric:
                // The tile's button takes the tap while its Image takes raycasts.
                PlayerLoop.PressMouse();
                // An index past the end or below zero gives null, so the command is then only a
                // mouse press with no tile pressed.
                var tile = Tiles().ElementAtOrDefault(number);
                if (tile != null && tile.GetComponent<Image>().raycastTarget && tile.GetComponent<Button>().interactable)
                {
                    tile.isPressed();
                }
                break;
            case "frames" when numeric:
                for (var i = 0; i < number; i++)
                {
                    Frame();
                }
                // Returning here skips the extra frame at the end, so "frames N" runs exactly N
                // frames.
                return;
            case "revive":
                game.Revive();
                break;
            case "close":
                game.Close();
                break;
            case "restart":
                game.restart();
                break;
            case "moresongs":
                game.moresongs();
                break;
            case "song" when numeric && number >= 0 && number < chooser.Songbuttons.Length:
                chooser.SongSelect(number);
                break;
            case "ads" when argument == "ready" || argument == "off":
                Advertisement.ready = argument == "ready";
                return;
            case "ads" when argument == "finished" || argument == "skipped" || argument == "failed":
                // The parse ignores case, so "skipped" becomes ShowResult.Skipped for the next ad
                // that is shown.
                Advertisement.result = Enum.Parse<ShowResult>(argument, true);
                return;
            default:
                Console.WriteLine(Usage);
                return;
        }
        Frame();
    }

    // Score, best score, camera, alive or dead, each live tile (column, height above the camera,
    // pressed or not), the canvases that show, and the music.
    public static string Status()
    {
        var game = Game;
        var cameraY = Camera.main.transform.position.y;
        // Each tile reads as column, height above the camera to two decimals, and " pressed" once
        // its button stops being interactable.
        var tiles = Tiles().Select(t => $"{Array.IndexOf(game.positions, t.transform.localPosition.x)} {t.transform.position.y - cameraY:F2}{(t.GetComponent<Button>().interactable ? "" : " pressed")}");
        var shown = new[] { game.deathcanvas, game.revivecanvas, game.taptocontinue, game.ChooseASongCanvas }.Where(o => o.activeSelf).Select(o => o.name);
        var music = game.music.GetComponent<AudioSource>();
        // PlayerPrefs.GetInt gives 0 while no best score has been saved.
        var status = $"score {game.scoretext.text} | best {PlayerPrefs.GetInt("bestscore")} | camera {cameraY:F2} | {(PianoTilesControl.isDead ? "dead" : "alive")} | tiles [{string.Join(", ", tiles)}] | shows [{string.Join(", ", shown)}] | music {music.clip.name} {(music.isPlaying ? "playing" : "silent")}";
        if (game.deathcanvas.activeSelf)
        {
            status += $" | EndScore {game.EndScore.text} bestscore {game.bestscore.text}";
        }
        if (game.ChooseASongCanvas.activeSelf)
        {
            // While the chooser shows, each song button's Image colour is listed in the same order
            // as the songs.
            status += " | buttons " + string.Join(", ", game.ChooseASongCanvas.GetComponent<songcontrol>().Songbuttons.Select(b => b.GetComponent<Image>().color));
        }
        return status;
    }

    static string Themes()
    {
        // These are the colours the scene objects hold after Setup's frames; Find sees only active
        // objects.
        var score = Game.scoretext.gameObject;
        return $"theme {ThemeID}: Background {GameObject.Find("Background").GetComponent<Image>().color}, Lines {GameObject.Find("Lines").GetComponent<SpriteRenderer>().color}, ScoreText {score.GetComponent<Text>().color} shadow {score.GetComponent<Shadow>().effectColor}";
    }
}
