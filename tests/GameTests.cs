/*
 * Drives the game's scenes through the engine host and checks map layout, the level table, the car
 * shop, coin purchases and how the car reacts to curves and long straights. Each test starts from
 * Fresh, which resets the host and points PlayerPrefs at a new empty temporary file, so saved
 * gold, purchases and levels never carry over between tests. Boot also seeds gold and runs a
 * booted scene for one and a half simulated seconds. Put then teleports the car and steps frames.
 * G, the Json lists and loaded resources are static, and the assembly attribute makes the tests
 * run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SlingDrift;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static GameStart G => GameStart.Instance;

    static void Fresh()
    {
        EngineHost.Reset();
        // A new random file name per test means DeleteAll and later sets never touch the default
        // save file or one left by another test.
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PlayerPrefs.DeleteAll();
    }

    static void Boot(string level = "SlingDrift", int gold = 0)
    {
        Fresh();
        // Gold is stored before the scene boots, so the booted scene starts with this amount.
        PlayerPrefs.SetInt("Gold", gold);
        Scenes.Boot(level);
        EngineHost.Run(1.5f);
    }

    static Transform Ui(string path) => G.ui.transform.Find(path);
    static string Text(string path) => Ui(path).GetComponent<Text>().text;
    /// <summary>
    /// Sends the click straight to the object's pointer-click handlers, so a button's own active
    /// and interactable checks still apply but no input or raycast is involved.
    /// </summary>
    static void Click(string path) => ExecuteEvents.Execute(Ui(path).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

    static void Put(Vector3 at)
    {
        // Only x and y come from the target; z is always -2. The two steps that follow give the
        // game frames to react before the caller reads its state.
        G.Player.transform.position = new Vector3(at.x, at.y, -2);
        EngineHost.Step();
        EngineHost.Step();
    }

    [Fact]
    public void FixedMapLaysOutWithItsFinishLine()
    {
        Fresh();
        // Resources keeps the loaded instance keyed by path and type, so a later load of "25" as a
        // MapConfig returns this renamed copy, with index 2's entry now ending in " (2)".
        var map = Resources.Load<MapConfig>("25");   // names as copies in the editor get them
        map.MapObjectNames = map.MapObjectNames.Select((x, i) => $"{x} ({i})").ToArray();
        Scenes.Boot("LondingMap");
        EngineHost.Run(1.5f);
        Assert.Equal(7, G.Tarcks.childCount);
        Assert.Equal(3f, G.ui.CurveNumMax);
        Assert.True(G.Tarcks.GetChild(3).position == new Vector3(15.15f, 30.89f, 0));
        Assert.Equal("3", G.Tarcks.GetChild(5).Find("NumObject").GetChild(0).GetComponent<TextMesh>().text);
        var finish = G.Tarcks.GetChild(6).Find("Finish(Clone)");
        Assert.True(finish.gameObject.activeInHierarchy);
        Assert.Equal(270f, finish.eulerAngles.z, 2);
    }

    [Fact]
    public void JsonReadsLevelKeysPaddedToFourDigits()
    {
        Fresh();
        new GameObject("Json").AddComponent<Json>().OnAwake();
        var path = Path.Combine(AppContext.BaseDirectory, "Resources/SlingDrift/Json/sling_dict.json");
        var text = File.ReadAllText(path);
        var file = JObject.Parse(text);
        Assert.Equal(file.Count, Json.curve.Count);
        // Index 8 holds level_0009: the list is zero-based while the keys start at 1.
        Assert.Equal((int)file["level_0009"]["curve"], Json.curve[8]);
        Assert.Equal((int)file["level_0010"]["curve"], Json.curve[9]);
        Assert.Equal((int)file["level_0010"]["360"], Json._360[9]);

        // A table of a thousand levels and more: "level_0100", "level_1000" on.
        var big = new JObject();
        // D4 pads to four digits: 9 gives "level_0009", 1000 gives "level_1000" and 1001 gives
        // "level_1001", so the table crosses from padded keys to full-width ones.
        for (int i = 1; i <= 1001; i++)
        {
            big[$"level_{i:D4}"] = file["level_0001"].DeepClone();
            // Each copy gets its own number as curve count, so the expected list 1 to 1001 also
            // proves the levels are read in number order.
            big[$"level_{i:D4}"]["curve"] = i;
        }
        // The Json lists are static and are emptied so the second OnAwake fills them from the big
        // table alone, and again at the end so no later test sees its contents.
        void Clear() => Array.ForEach(new[] { Json._180, Json._360, Json._90, Json.b_interval, Json.curve, Json.m_interval, Json.reward }, x => x.Clear());
        try
        {
            // The resource file in the output folder is overwritten, and finally puts the original
            // text back even when an assertion fails.
            File.WriteAllText(path, big.ToString());
            Fresh();
            Clear();
            new GameObject("Json").AddComponent<Json>().OnAwake();
            Assert.Equal(Enumerable.Range(1, 1001), Json.curve);
        }
        finally
        {
            File.WriteAllText(path, text);
            Clear();
        }
    }

    [Fact]
    public void ColorNumWrapsAboveThreeOnly()
    {
        Fresh();
        var go = new GameObject("UI");
        // Deactivating first keeps Awake from running on AddComponent, as Unity does for inactive
        // objects, so only the ColorNum setter is exercised.
        go.SetActive(false);
        var ui = go.AddComponent<UI>();
        ui.ColorNum = 3;
        Assert.Equal(3, ui.ColorNum);
        ui.ColorNum = 4;
        Assert.Equal(0, ui.ColorNum);
        ui.ColorNum = -1;
        Assert.Equal(-1, ui.ColorNum);
    }

    [Fact]
    public void CarShopLocksBuysAndChoosesVehicles()
    {
        Boot(gold: 200);
        Click("CarShopButton");
        EngineHost.Step();
        var buy = Ui("CarShop/BuyButton").GetComponent<Image>();
        // The first car shown costs 1800, more than the 200 gold, so its buy button is disabled
        // and black.
        Assert.Equal(("1800", false, Color.black), (Text("CarShop/BuyButton/Text"), buy.GetComponent<Button>().enabled, buy.color));
        // Shifting the grid left by two spacings selects the car at Grid/2, which costs 150 and so
        // can be bought.
        Ui("CarShop/Scroll/Grid").localPosition += new Vector3(-2 * G.initGrid.Spacing, 0, 0);
        EngineHost.Step();
        Assert.Equal(("150", true, G.BuyButtonSprite1), (Text("CarShop/BuyButton/Text"), buy.GetComponent<Button>().enabled, buy.sprite));
        Click("OffCarShopButton");   // closing buys nothing
        Assert.Equal((200, 0), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Sling2Buy")));
        Click("CarShopButton");
        EngineHost.Step();
        Click("CarShop/BuyButton");
        // Buying spends 150 of 200 gold, leaving 50, and marks the car as bought.
        Assert.Equal((50, 1, "50"), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Sling2Buy"), Text("Gold/GoldText")));
        Assert.Equal(("CHOOSE", G.BuyButtonSprite2), (Text("CarShop/BuyButton/Text"), buy.sprite));
        EngineHost.Run(3);
        Assert.Equal(Color.white, Ui("CarShop/Scroll/Grid/2").GetComponent<Image>().color);
        // A click on a bought car chooses it: its name and index are saved, the car's sprite
        // changes and the shop closes.
        Click("CarShop/BuyButton");
        Assert.Equal(("Sling2", 2), (PlayerPrefs.GetString("SlingDriftSlingName"), PlayerPrefs.GetInt("SlingDriftSlingNameId")));
        Assert.Equal("Sling2", G.move.PlayerSprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Ui("CarShop").gameObject.activeSelf);
    }

    [Fact]
    public void CoinPacksAddTheirCoinsOnlyWhenPaid()
    {
        Boot();
        G.ui.OnBuy("item02");
        EngineHost.Run(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        // With TestApprovePurchases set, both purchases complete and their coins add up to 21800.
        UnityPurchasing.TestApprovePurchases = true;
        G.ui.OnBuy("item02");
        EngineHost.Run(1);
        G.ui.OnBuy("special03");
        EngineHost.Run(1);
        Assert.Equal(21800, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("21800", Text("Gold/GoldText"));
    }

    [Fact]
    public void GetRotationSetsFlagsByPieceAndAngles()
    {
        Fresh();
        (bool, bool) Flags(string name, float x, float y, float z)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<CurveTarget>();
            (c.X, c.Y, c.Z) = (x, y, z);
            c.GetRotation();
            return (c.isY, c.isZ);
        }
        Assert.Equal((true, true), Flags("Curve90(Clone)1", 0, 0, 0));
        Assert.Equal((false, false), Flags("Curve90Long", 180, 0, 270));
        Assert.Equal((false, true), Flags("Curve90", 0, 180, 0));
        Assert.Equal((true, false), Flags("TempCurve90()", 0, 0, 90));
        Assert.Equal((true, true), Flags("Curve180", 180, 180, 180));
        Assert.Equal((false, true), Flags("Curve180", 180, 0, 180));
        Assert.Equal((true, false), Flags("Curve360", 0, 180, 90));
        Assert.Equal((false, false), Flags("Curve360", 180, 180, 180));
        Assert.Equal((false, true), Flags("Tarcklong", 0, 0, 0));
        Assert.Equal((false, false), Flags("Tarcklong", 0, 0, 90));
    }

    [Fact]
    public void EnteringACurveGivesTheExitHeadingAndTurnSide()
    {
        Boot("LondingMap");
        // Placing the car on a curve's Curve child counts as entering it; the first curve gives
        // heading 270, turning right.
        Put(G.Tarcks.GetChild(1).Find("Curve").position);
        Assert.Equal((270f, true), (G.move.TargetEulerAngle, G.move.isRight));
        var up = G.Tarcks.GetChild(3);
        Put(up.Find("Curve").position);
        Assert.Equal((0f, false), (G.move.TargetEulerAngle, G.move.isRight));
        // Setting isY by hand on the fourth piece flips its result from 0 turning left to 360
        // turning right.
        up.GetComponent<CurveTarget>().isY = true;
        // Moving far away first makes the car leave the curve, so the next Put is a new entry.
        Put(new Vector3(100, 0, 0));
        Put(up.Find("Curve").position);
        Assert.Equal((360f, true), (G.move.TargetEulerAngle, G.move.isRight));
    }

    [Fact]
    public void LongStraightBoostsSpeedAndLeavingUndoesIt()
    {
        Boot();
        var camera = GameObject.Find("Main Camera").GetComponent<CameraScript>();
        // A long straight from the pool is moved off the map and activated, so the car meets it
        // alone.
        var straight = G.Prefabs.Cast<Transform>().First(t => t.name.StartsWith("Tarcklong"));
        straight.position = new Vector3(100, 0, 0);
        straight.gameObject.SetActive(true);
        Put(straight.position);
        // Speed goes from 11 to 17 and the camera's isSize turns on; rounding to three places
        // absorbs float error.
        Assert.Equal((17f, true, true), ((float)Math.Round(G.move.Speed, 3), camera.isSize, G.move.isTarcklong));
        Put(new Vector3(200, 0, 0));
        Assert.Equal((11f, false, false), ((float)Math.Round(G.move.Speed, 3), camera.isSize, G.move.isTarcklong));
        // A second entry and exit land on 11 again, so the boost is undone exactly and does not
        // build up.
        Put(straight.position);
        Put(new Vector3(200, 0, 0));
        Assert.Equal(11f, (float)Math.Round(G.move.Speed, 3));
    }
}
