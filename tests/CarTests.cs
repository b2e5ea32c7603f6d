using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlingDrift;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The car on the start's level scene, driven as a player would: hold from a curve's entry until the
// car heads the way Curve gave it, then release.
public class CarTests
{
    private readonly List<GameObject> _laid = new List<GameObject>();

    public CarTests() => Fresh();

    private void Fresh()
    {
        EngineHost.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PlayerPrefs.DeleteAll();
        _laid.Clear();
    }

    /// <summary>Plays the saved level from the start button until the car stops (at most seconds); _laid gets each piece as GameManager lays it.</summary>
    private GameStart Play(int level, string button = "Start", int seconds = 120)
    {
        PlayerPrefs.SetInt("SlingDriftLevel", level);
        Scenes.Boot();
        Program.Command("wait 1");
        Program.Command("click UI/Start/" + button);
        var game = GameStart.Instance;
        var move = game.move;
        var shown = new HashSet<Transform>();
        bool held = false;
        for (int frame = 0; frame < 60 * seconds && move.isStart; frame++)
        {
            EngineHost.Step();
            shown.RemoveWhere(x => x.parent != game.Tarcks);
            foreach (Transform piece in game.Tarcks)
            {
                if (shown.Add(piece)) { _laid.Add(piece.gameObject); }
            }
            float off = Mathf.Abs(Mathf.Repeat(move.transform.eulerAngles.z - move.TargetEulerAngle + 180, 360) - 180);
            if (!held && move.isRecordRotate && !move.isLeaveTarget) { EngineHost.SetMouseButton(held = true); }
            else if (held && off < move.eulerAngle) { EngineHost.SetMouseButton(held = false); }
        }
        return game;
    }

    private static string Kind(GameObject piece) => piece.name.Split('(')[0];

    private static bool IsCurve(string kind) => kind != "Tarck" && kind != "Tarcklong";

    [Fact]
    public void LevelIsDrivenToTheFinishByHoldingThroughEachCurve()
    {
        var game = Play(11);   // level 12: 11 curves, a long straight after the tenth

        Assert.True(game.isUplevel);
        Assert.Equal(12, PlayerPrefs.GetInt("SlingDriftLevel"));
        Assert.Equal(11, game.ui.CurveNum);
        Assert.Equal(11, game.ui.CurveNumMax);
        Assert.Equal(1f, GameObject.Find("UI/Slider/SliderSprite").GetComponent<Image>().fillAmount);
        Assert.Equal("12", GameObject.Find("UI/Finish/Finish/Text").GetComponent<Text>().text);
        var coins = _laid.Single(x => Kind(x) == "Tarcklong").GetComponentsInChildren<Gold>(true);
        Assert.Equal(5, coins.Length);
        Assert.All(coins, x => Assert.False(x.gameObject.activeSelf));
        Assert.Equal(11f, game.move.Speed, 3);   // x1.7 on the long straight, undone and one more after it
    }

    [Fact]
    public void ACarThatTurnsAtTheNextCurvesEntryMeetsAWall()
    {
        // A tap in the first curve's release zone once the car has left that curve leaves
        // isExistRotate set: the car takes the next curve's exit heading at its entry. That curve
        // is random; a 90 must stop the car with its own walls, a 180 sends it back to the first.
        for (bool sawCurve90 = false; !sawCurve90; Fresh())
        {
            Scenes.Boot();
            foreach (var command in new[] { "wait 1", "click UI/Start/Start", "hold", "wait 2.1", "release", "hold", "release" })
            {
                Program.Command(command);
            }
            var move = GameStart.Instance.move;
            var first = move.Target;
            for (int frame = 0; frame < 300 && move.Target == first; frame++) { EngineHost.Step(); }
            var next = move.Target;
            Program.Command("wait 10");
            Assert.NotSame(first, next);
            Assert.Equal(2, GameStart.Instance.ui.CurveNum);
            Assert.False(move.isStart);
            Assert.NotNull(GameObject.Find("UI/Fail"));
            sawCurve90 = Kind(next.transform.parent.gameObject).Contains("Curve90");
            if (sawCurve90) { Assert.Same(next, move.Target); }
        }
    }

    [Fact]
    public void EndlessModePastLevelFiveLaysPastTheLevelsCurvesAndCountsThem()
    {
        var game = Play(6, "Endless", 30);   // level 7 has 8 curves

        Assert.True(game.move.isStart);
        Assert.False(game.isUplevel);
        Assert.True(_laid.Count(x => IsCurve(Kind(x))) > Json.curve[6]);
        Assert.DoesNotContain(_laid, x => x.transform.Find("Finish(Clone)") != null);
        // The endless map outgrows the pools: pieces the car has left are laid again.
        Assert.True(_laid.Count > _laid.Distinct().Count());
        Assert.True(game.ui.CurveNum > 0);
        Assert.Equal(game.ui.CurveNum.ToString(), GameObject.Find("UI/EndlessNum/Num").GetComponent<Text>().text);
    }

    [Fact]
    public void GameManagerLaysPiecesByItsRules()
    {
        foreach (var level in new[] { 24, 36 })   // 17 and 23 curves with 180s and 360s
        {
            Fresh();
            var game = Play(level);
            Assert.True(game.isUplevel);
            var kinds = _laid.Select(Kind).ToList();

            // The first pick is a 90 or a 180, which facing "+Y" is laid as a temporary 90.
            Assert.Equal("Tarck", kinds[0]);
            Assert.Contains(kinds[1], new[] { "Curve90", "TempCurve90" });

            // No two straights in a row.
            for (int i = 1; i < kinds.Count; i++) { Assert.False(kinds[i] == "Tarck" && kinds[i - 1] == "Tarck", $"straights at {i}"); }

            // No 360 after a 180 or a 360 until a 90 has come between.
            string lastCurve = null;
            foreach (var kind in kinds.Where(IsCurve))
            {
                if (kind == "Curve360") { Assert.DoesNotContain(lastCurve, new[] { "Curve180", "Curve360" }); }
                lastCurve = kind;
            }

            // A long straight right after every tenth curve (unless it is the last), and nowhere else.
            int total = kinds.Count(IsCurve), curves = 0;
            for (int i = 0; i < kinds.Count; i++)
            {
                if (kinds[i] == "Tarcklong") { Assert.True(curves % 10 == 0 && IsCurve(kinds[i - 1]), $"long straight at {i}"); }
                if (IsCurve(kinds[i]) && ++curves % 10 == 0 && curves < total) { Assert.Equal("Tarcklong", kinds[i + 1]); }
            }
            Assert.Contains("Tarcklong", kinds);

            // The finish after the level's number of curves, on a last straight.
            Assert.Equal(Json.curve[level], total);
            Assert.Equal("Tarck", kinds.Last());
            Assert.NotNull(_laid.Last().transform.Find("Finish(Clone)"));

            // Pieces the car has left go back to their pool (CurveTarget).
            Assert.Contains(game.Prefabs.Cast<Transform>(), x => _laid.Contains(x.gameObject));
        }
    }
}
