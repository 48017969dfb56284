/*
 * Unit tests for individual game components: each builds its objects directly with AddComponent,
 * points Player.output at a StringWriter where console text matters, and checks results through
 * public members, reflection on private fields, or the text checked with Game.InOrder. The tests
 * share static state such as Screen and PlayerPrefs, so each one resets what it reads before
 * acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
[Collection("in-process")]
public class RulesTests
{
    /// <summary>
    /// The fixer takes its scale from the screen size seen during Initialize, so width is put back
    /// to 1280 only afterwards; later Adjust calls keep the factor captured at initialization.
    /// </summary>
    static RatioFixer Fixer(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        var go = new GameObject("fixer");
        go.AddComponent<Camera>();
        var fixer = go.AddComponent<RatioFixer>();
        ((IInitialiazable)fixer).Initialize();
        Screen.width = 1280;
        return fixer;
    }

    static void Initialize(Component c) { ((IInitialiazable)c).Initialize(); }

    [Fact]
    public void RatioFixerOverloadsScaleWhatTheirFlagsName()
    {
        // At 1440x720 the factor is 1.125, as 100 to 112.5 and 8 to 9 show below.
        var fixer = Fixer(1440, 720);
        var box = new GameObject("box").AddComponent<BoxCollider2D>();
        box.size = new Vector2(100, 40);
        box.offset = new Vector2(8, 8);
        // The three-argument call scales size x and both offset coordinates: size (100,40) becomes
        // (112.5,40), offset (8,8) becomes (9,9).
        fixer.Adjust(box, false, true);
        Assert.Equal(new Vector2(112.5f, 40), box.size);
        Assert.Equal(new Vector2(9, 9), box.offset);
        // The five-argument call scales only y here: size y 40 to 45 and offset y 9 to 10.125,
        // leaving both x values as they were.
        fixer.Adjust(box, false, true, false, true);
        Assert.Equal(new Vector2(112.5f, 45), box.size);
        Assert.Equal(new Vector2(9, 10.125f), box.offset);
        var polygon = new GameObject("polygon").AddComponent<PolygonCollider2D>();
        polygon.SetPath(0, new[] { new Vector2(8, 8), new Vector2(-8, 8), new Vector2(0, -8) });
        // For a polygon every point's x is scaled and y is kept, so (8,8) becomes (9,8) and (0,-8)
        // stays put.
        fixer.Adjust(polygon, false, false);
        Assert.Equal(new[] { new Vector2(9, 8), new Vector2(-9, 8), new Vector2(0, -8) }, polygon.GetPath(0));
    }

    [Fact]
    public void AnObjectWithoutTheInterfaceIsReportedAndTheRestStillStart()
    {
        var root = new GameObject("root");
        var console = new GameObject("Console");
        console.AddComponent<Console>().textList = console.AddComponent<UITextList>();
        var recorder = new GameObject("Recorder");
        recorder.AddComponent<LevelRecorder>();
        var initializer = root.AddComponent<SceneInitialiazer>();
        initializer.initializationSquence = new List<GameObject> { console, new GameObject("Plain"), recorder };
        var output = new StringWriter();
        Player.output = output;
        // Start is non-public, so it is invoked by reflection; the object without the interface is
        // reported between the two that start, and the recorder still starts after it.
        typeof(SceneInitialiazer).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(initializer, null);
        Game.InOrder(output.ToString(), "Console has been initialiazed.", "Plain has not been initialiazed.", "Recorder has been initialiazed.");
    }

    [Fact]
    public void ItemFitsItsImageIntoEachFrameKeepingItsShape()
    {
        var item = new GameObject("item").AddComponent<Item>();
        // Width limits the fit: 110/200 = 0.55, giving (110,55).
        Assert.Equal(new Vector2(110, 55), item.SetSizeIntoFrame(new Vector2(200, 100), new Vector2(110, 110)));
        // Height limits the fit: 365/200 = 1.825, so width 182.5 comes out as 182.
        Assert.Equal(new Vector2(182, 365), item.SetSizeIntoFrame(new Vector2(100, 200), new Vector2(725, 365)));
        // A zero-height image fills the frame width and keeps height 0.
        Assert.Equal(new Vector2(110, 0), item.SetSizeIntoFrame(new Vector2(50, 0), new Vector2(110, 110)));
    }

    [Fact]
    public void LevelRecorderKeepsOnlyAHigherLevel()
    {
        var recorder = new GameObject("recorder").AddComponent<LevelRecorder>();
        Initialize(recorder);
        // PlayerPrefs outlive each test, so the record is cleared first; a later, lower level 1
        // must not replace 2.
        recorder.SetLastCompletedLevelToZero();
        recorder.SetNewComletedLevel(2);
        recorder.SetNewComletedLevel(1);
        Assert.Equal(2, recorder.LastCompletedLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("LastCompletedLevel"));
    }

    [Fact]
    public void ShopRefusesANegativeBalance()
    {
        var console = new GameObject("Console");
        Initialize(console.AddComponent<Console>());
        console.GetComponent<Console>().textList = console.AddComponent<UITextList>();
        Player.output = new StringWriter();
        var shop = new GameObject("shop").AddComponent<Shop>();
        shop.coinsLabel = shop.gameObject.AddComponent<UILabel>();
        shop.Coins = 30;
        // Subtracting 40 from 30 would leave -10, so the setter throws, and both the property and
        // the saved "Coins" value stay at 30.
        Assert.ThrowsAny<System.Exception>(() => shop.Coins -= 40);
        Assert.Equal(30, shop.Coins);
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void HintsManagerPlaysTheNextUnusedRequiredHint()
    {
        var manager = new GameObject("hints").AddComponent<HintsManager>();
        for (int i = 0; i < 4; i++) manager.hints.Add(new GameObject("hint" + i).AddComponent<Hint>());
        // hint1 is marked used through its private field, and hint2 is made optional.
        typeof(Hint).GetField("isUsed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager.hints[1], true);
        manager.hints[2].isOptional = true;
        var next = typeof(HintsManager).GetField("hintToPlay", BindingFlags.Instance | BindingFlags.NonPublic);
        // Starting from hint0, hint1 is skipped as used and hintToPlay becomes hint2.
        manager.SetHintToPlay(manager.hints[0]);
        Assert.Same(manager.hints[2], next.GetValue(manager));
        next.SetValue(manager, manager.hints[0]);
        // Finishing hint2 while hintToPlay is hint0 leaves hintToPlay at hint0.
        manager.FinishHint(manager.hints[2]);
        Assert.Same(manager.hints[0], next.GetValue(manager));
    }

    [Fact]
    public void MapUnlocksEveryEntryWhenTheRecordPassesThem()
    {
        var game = new Game();
        // A recorded level of 7 is written to the prefs file before play, so the map output shows
        // both pins and both play entries.
        File.WriteAllText(game.Prefs, "LastCompletedLevel=7\n");
        var output = game.Play("wait 2.5; tap Play; wait 1; show Scroll");
        Game.InOrder(output, "Map has been initialiazed.", "Pin1 [pin]", "Play1", "Pin2 [pin]", "Play2");
    }
}
