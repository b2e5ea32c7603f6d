/*
 * Drives the Library scene through text commands and checks the effects on its UI. It covers a
 * language zone that is saved in PlayerPrefs, paged scrolling that snaps to a page, a star rating,
 * a coin object pool, a tween, a sound, and Localization lookups. Each test starts with a reset
 * engine and its own empty prefs file. Load registers the scenes, loads Library and steps one
 * frame, and only then do the checks begin. The helpers find objects by hierarchy path and read
 * texts, anchored x positions and coin counts.
 */
using System;
using System.IO;
using System.Linq;
using GameFoundation.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The library example (the start's "Library" scene), run by the start's commands.
public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own random prefs file and
    /// no saved setting leaks between tests.
    /// </summary>
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public LibraryTests()
    {
        // Order matters: reset the engine, point PlayerPrefs at this test's file, then empty the
        // file.
        EngineHost.Reset();
        PlayerPrefs.Path = _prefs;
        PlayerPrefs.DeleteAll();
    }

    private static void Load()
    {
        Scenes.RegisterAll();
        EngineHost.LoadScene("Library");
        // One frame is stepped so the freshly loaded scene's objects have run before anything is
        // read.
        EngineHost.Step();
    }

    /// <summary>
    /// Commands run in the given order, for example "click path", "drag path dx dy" or "wait
    /// seconds".
    /// </summary>
    private static void Run(params string[] commands) => Array.ForEach(commands, x => Program.Command(x));
    private static Transform Find(string path) => GameObject.Find(path)?.transform;
    private static string Text(string path) => Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Rounding to two decimals lets a position reached by an easing motion compare equal to exact
    /// values such as -300.
    /// </summary>
    private static float X(string path) => (float)Math.Round(((RectTransform)Find(path)).anchoredPosition.x, 2);
    /// <summary>
    /// Counts coins under Library/Pooled plus any coin clones sitting at the scene root, so a coin
    /// is counted wherever it is parented.
    /// </summary>
    private static int Coins() => Find("Library/Pooled").childCount + EngineHost.AllRootObjects().Count(x => x.name == "Coin(Clone)");

    [Fact]
    public void ZoneSwitchIsKeptAndTextsFollow()
    {
        Load();
        Assert.Equal(("play", "pause"), (Text("Library/Play/Text"), Text("Library/Pause/Text")));
        Run("click Library/Zone");
        Assert.Equal(("播放", "暂停"), (Text("Library/Play/Text"), Text("Library/Pause/Text")));
        Assert.NotNull(Find("Library/Zone/CN"));
        Assert.Null(Find("Library/Zone/EN"));

        // The engine is reset but the same prefs file is kept and not cleared, like a relaunch, so
        // the CN zone chosen above is read back.
        EngineHost.Reset();
        PlayerPrefs.Path = _prefs;
        Load();
        Assert.Equal("播放", Text("Library/Play/Text"));
        Run("click Library/Zone");
        Assert.Equal("play", Text("Library/Play/Text"));
    }

    [Fact]
    public void PagesFollowADragAndRatingFollowsAStar()
    {
        Load();
        // Page width is 300 by these numbers, so a 200 drag passes half a page and moves exactly
        // one page.
        Run("drag Library/Pages -200 0", "wait 0.5");
        Assert.Equal(-300, X("Library/Pages/Content"));
        // The current page's dot is scaled to 1.5 and the others stay at 1; here the second page
        // is current.
        Assert.Equal(new[] { 1f, 1.5f, 1f }, Find("Library/Pages/Pagination").Cast<Transform>().Select(x => x.localScale.x));
        Run("click Library/Rate/Star3");
        // Star3 fills the first three stars and empties the last two.
        Assert.Equal(new[] { "star_full", "star_full", "star_full", "star_empty", "star_empty" },
            Find("Library/Rate").Cast<Transform>().Select(x => x.GetComponent<Image>().sprite.name));
        Assert.Equal("3 stars", Text("Library/RateText/Text"));
    }

    [Fact]
    public void PageStepIsOnePageAtMost_UnderHalfAPageSnapsBack()
    {
        Load();
        // Even a 1000 drag moves one page only.
        Run("drag Library/Pages -1000 0", "wait 0.5");
        Assert.Equal(-300, X("Library/Pages/Content"));
        // 140 is under half of 300, so the content snaps back; 160 is over half, so it returns to
        // the first page at 0.
        Run("drag Library/Pages 140 0", "wait 0.5");
        Assert.Equal(-300, X("Library/Pages/Content"));
        Run("drag Library/Pages 160 0", "wait 0.5");
        Assert.Equal(0, X("Library/Pages/Content"));

        // Overscrolling past the first or the last page stays there.
        Run("drag Library/Pages 200 0", "wait 0.5");
        Assert.Equal(0, X("Library/Pages/Content"));
        // From 0, three left drags reach -300, then -600, then stay at -600, the last of three
        // pages.
        Run("drag Library/Pages -200 0", "wait 0.5", "drag Library/Pages -200 0", "wait 0.5", "drag Library/Pages -200 0", "wait 0.5");
        Assert.Equal(-600, X("Library/Pages/Content"));
        Assert.Equal(new[] { 1f, 1f, 1.5f }, Find("Library/Pages/Pagination").Cast<Transform>().Select(x => x.localScale.x));
    }

    [Fact]
    public void PoolRentsAndReturns_TweenRunsOverFrames_ExtensionsAndAudioWork()
    {
        Load();
        // Rent twice and return once leaves one coin under Pooled, and a further rent makes two.
        Run("click Library/RentBtn", "click Library/RentBtn", "click Library/ReturnBtn");
        Assert.Equal(1, Find("Library/Pooled").childCount);
        Run("click Library/RentBtn");
        Assert.Equal(2, Find("Library/Pooled").childCount);
        Assert.Equal(2, Coins());
        // Returning the remaining coin and clearing the pool leaves no coin under Pooled or at the
        // root.
        Run("click Library/ReturnBtn", "click Library/ClearBtn");
        Assert.Equal(0, Coins());

        // The ball tween is part way, between 50 and 150, after 0.1 s and at its end x of 200 by
        // 0.3 s.
        Run("click Library/MoveBtn", "wait 0.1");
        Assert.InRange(X("Library/Ball"), 50, 150);
        Run("wait 0.2");
        Assert.Equal(200, X("Library/Ball"));
        Run("click Library/NextBtn");
        Assert.Equal("Rate with a star", Text("Library/Tips/Tip2"));
        Run("click Library/SoundBtn");
        var audio = Find("Library").GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.Equal("click", audio.lastPlayed.name);
    }

    [Fact]
    public void LocalizationGivesEmptyForNullKeyMissingKeyOrUnknownZone()
    {
        // Uses the Localization asset directly, with no scene loaded; its zone starts as EN.
        var localization = Resources.Load<Localization>("Localization");
        Assert.Equal("EN", localization.zone);
        // A null key, an unknown key and an unknown zone each give "" rather than throwing.
        Assert.Equal("", localization[null]);
        Assert.Equal("", localization["QUIT"]);
        localization.zone = "FR";
        Assert.Equal("", localization["PLAY"]);
    }

    [Fact]
    public void PoolAfterDisposeThrows_ItsIdleItemsDestroyed_RentedKept()
    {
        Load();
        Run("click Library/RentBtn", "click Library/RentBtn", "click Library/ReturnBtn");
        var pool = Find("Library").GetComponent<LibraryExample>().pool;
        // After Dispose a frame is stepped so destroyed objects are gone; the idle coin goes and
        // the rented one stays.
        pool.Dispose();
        EngineHost.Step();
        Assert.Equal(1, Coins());
        // Both Rent and Return throw ObjectDisposedException once the pool is disposed.
        Assert.Throws<ObjectDisposedException>(() => pool.Rent());
        Assert.Throws<ObjectDisposedException>(() => pool.Return(Find("Library/Pooled").GetChild(0).GetComponent<Image>()));
    }
}
