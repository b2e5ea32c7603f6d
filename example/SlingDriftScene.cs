using System.Collections.Generic;
using SlingDrift;
using UnityEngine;

/// <summary>
/// The level scenes: "SlingDrift" (the map laid by GameManager) and "LondingMap" (the fixed map of
/// LondingMap), with the car, the camera and the track piece prefabs.
///
/// Each piece is drawn in its own frame as GameManager's offset tables place it (identity rotation):
/// straights run along local y with the lane on x = 0, 4.25 long (long straights 41.75); the 90
/// is entered heading +y on x = 0 and turns right round (4.55, 2.09) onto the lane y = 6.64 heading
/// +x; the 180 is entered heading -x on y = 0 and turns right round (0, 4.55) onto y = 9.1 heading
/// +x; the 360, laid 18.73 further on than the others, is entered heading +y on x = 0 and loops
/// left round (-3, -11.95) onto y = -14.95 heading +x, crossing its own way in. Walls stand 1.5
/// either side of the lanes and close every curve on both sides (inside a 90, boxes whose corners
/// lie on the lane's inner edge), so a car that does not swing, leaves the swing far from the
/// heading Curve gives, or takes that heading at a curve's entry, runs into one.
/// </summary>
public static class SlingDriftScene
{
    private const float W = 1.5f, T = 0.5f;

    public static void Register()
    {
        EngineHost.RegisterScene("SlingDrift", () => Build(false));
        EngineHost.RegisterScene("LondingMap", () => Build(true));
    }

    private static void Build(bool fixedMap)
    {
        // GameStart first: its Awake sets Instance for everything that wakes after it.
        var gameStart = New("GameStart", null, 0, 0).AddComponent<GameStart>();
        gameStart.gameObject.AddComponent<Json>();
        var bgm = New("Bgm", gameStart.transform, 0, 0).AddComponent<AudioSource>();
        bgm.clip = AudioClip.Create("bgm", 44100 * 60, 1, 44100, false);
        bgm.loop = true;
        bgm.Play();
        New("BrakeAudio", gameStart.transform, 0, 0).AddComponent<AudioSource>().clip = AudioClip.Create("brake", 22050, 1, 44100, false);
        var gamePlay = New("GamePlay", null, 0, 0).AddComponent<SlingDriftGamePlay>();

        var player = New("Player", null, 0, 14);
        player.transform.position = new Vector3(0, 14, -2);
        var move = player.AddComponent<Move>();
        Art(player);
        player.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        player.AddComponent<CircleCollider2D>().radius = 0.3f;
        Art(New("Sphere", player.transform, 0, 0));
        New("Effect_blast", player.transform, 0, 0).SetActive(false);
        move.PlayerSprite = New("PlayerSprite", player.transform, 0, 0);
        Art(move.PlayerSprite);
        for (int i = 0; i < 20; i++)
        {
            var num = New("Num" + i, player.transform, 0, 0);
            num.AddComponent<TextMesh>();
            num.AddComponent<NumTextMesh>();
            num.SetActive(false);
            move.ArrayNums.Add(num);
        }
        move.ArrayDrifts = new List<Color> { Color.white, Color.yellow, new Color(1f, 0.5f, 0f), Color.red };

        var camera = New("Main Camera", null, 0, 14);
        camera.transform.position = new Vector3(0, 14, -10);
        camera.AddComponent<Camera>().orthographicSize = 12;
        camera.AddComponent<CameraScript>();

        gameStart.Player = player;
        gameStart.move = move;
        gameStart.Tarcks = New("Tarcks", null, 0, 0).transform;
        gameStart.Prefabs = New("Prefabs", null, 0, 0).transform;
        // LondingMap shows its pieces by SetActive(true) once they are under Tarcks, where
        // CurveTarget numbers them, so there they are stored inactive; GameManager's pools wake
        // at Instantiate, so their MapColor sprites are coloured with the rest.
        gameStart.Tarck = Prefab(Straight("Tarck", 2.125f), !fixedMap);
        gameStart.Tarcklong = Prefab(Tarcklong(), !fixedMap);
        gameStart.Curve90 = Prefab(Curve90("Curve90"), !fixedMap);
        gameStart.Curve90LongTemp = Prefab(Curve90("Curve90Long"), !fixedMap);
        gameStart.Curve180 = Prefab(Curve180(), !fixedMap);
        gameStart.Curve360 = Prefab(Curve360(), !fixedMap);
        var finish = New("Finish", null, 0, 0);
        finish.AddComponent<CurveTarget>();
        Trigger<BoxCollider2D>(finish).size = new Vector2(8, 1);
        Art(finish);
        gameStart.Finish = Prefab(finish, true);
        var trail = New("Effect_tuowei", null, 0, 0);
        gameStart.Effect_tuowei = trail.AddComponent<TrailRenderer>();
        Prefab(trail, true);

        SlingDriftUi.Build(gameStart, gamePlay);
        // After the UI, whose Awake clears the map sprites that the pieces then register.
        var manager = New("GameManager", null, 0, 0);
        if (fixedMap)
        {
            // Kept asleep: the fixed map is LondingMap's, but UI and CurveTarget still reach it.
            manager.SetActive(false);
            New("LondingMap", null, 0, 0).AddComponent<LondingMap>();
        }
        gameStart.gameManager = manager.AddComponent<GameManager>();
    }

    private static GameObject New(string name, Transform parent, float x, float y)
    {
        var go = new GameObject(name);
        if (parent != null) { go.transform.SetParent(parent, false); }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static GameObject Prefab(GameObject root, bool active)
    {
        root.SetActive(active);
        return EngineHost.Prefab(root);
    }

    private static SpriteRenderer Art(GameObject go)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite { name = go.name };
        return sr;
    }

    private static C Trigger<C>(GameObject go) where C : Collider2D
    {
        var c = go.AddComponent<C>();
        c.isTrigger = true;
        return c;
    }

    /// <summary>A trigger box child from (x0, y0) to (x1, y1) in the piece's frame.</summary>
    private static GameObject Box(Transform parent, string name, float x0, float y0, float x1, float y1)
    {
        var go = New(name, parent, (x0 + x1) / 2, (y0 + y1) / 2);
        Trigger<BoxCollider2D>(go).size = new Vector2(x1 - x0, y1 - y0);
        return go;
    }

    private static void Wall(Transform parent, string name, float x0, float y0, float x1, float y1)
    {
        var go = Box(parent, name, x0, y0, x1, y1);
        go.tag = "Collider";
        go.AddComponent<Over>();
        Art(go);
    }

    /// <summary>The piece's root: CurveTarget, its area as a trigger, its coloured surface.</summary>
    private static GameObject Piece(string name, float x0, float y0, float x1, float y1)
    {
        var go = New(name, null, 0, 0);
        go.AddComponent<CurveTarget>();
        var area = Trigger<BoxCollider2D>(go);
        area.offset = new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
        area.size = new Vector2(x1 - x0, y1 - y0);
        Art(go);
        go.AddComponent<MapColor>();
        return go;
    }

    private static GameObject Straight(string name, float half)
    {
        var go = Piece(name, -W, -half, W, half);
        Wall(go.transform, "Collider0", -W - T, -half, -W, half);
        Wall(go.transform, "Collider1", W, -half, W + T, half);
        return go;
    }

    private static GameObject Tarcklong()
    {
        var go = Straight("Tarcklong", 20.875f);
        Art(New("Jsd", go.transform, 0, 0));
        var golds = New("Gold", go.transform, 0, 0);
        for (int i = 0; i < 5; i++)
        {
            var coin = New("Gold" + i, golds.transform, 0, -16 + 8 * i);
            coin.AddComponent<Gold>();
            Trigger<CircleCollider2D>(coin).radius = 0.4f;
            Art(coin);
        }
        return go;
    }

    /// <summary>
    /// What every curve has: "Curve" at the pivot with its swing trigger (x0..x1, y0..y1 in the
    /// piece's frame) and effects, the release zone ExistRotate with its hint "Tag", the number's
    /// place and the point a revive starts from, on the way out.
    /// </summary>
    private static GameObject Curve(GameObject piece, Vector2 pivot, (float x0, float y0, float x1, float y1) swing,
        (float x0, float y0, float x1, float y1) release, Vector2 revive)
    {
        var go = New("Curve", piece.transform, pivot.x, pivot.y);
        var curve = go.AddComponent<Curve>();
        Art(go);
        Trigger<PolygonCollider2D>(go).points = new[]
        {
            new Vector2(swing.x0, swing.y0) - pivot, new Vector2(swing.x1, swing.y0) - pivot,
            new Vector2(swing.x1, swing.y1) - pivot, new Vector2(swing.x0, swing.y1) - pivot,
        };
        Art(New("Effect_shandian_zhongxin", New("Effect_shandian", go.transform, 0, 0).transform, 0, 0));
        Art(New("Rope", go.transform, 0, 0));
        New("Rotate", go.transform, 0, 0);
        New("NumObject", piece.transform, pivot.x, pivot.y);
        Box(piece.transform, "ExistRotate", release.x0, release.y0, release.x1, release.y1).AddComponent<ExistRotate>();
        Art(New("Tag", piece.transform, (release.x0 + release.x1) / 2, (release.y0 + release.y1) / 2));
        curve.ResurrectionPoints = New("Resurrection", piece.transform, revive.x, revive.y).transform;
        return go;
    }

    private static GameObject Curve90(string name)
    {
        var go = Piece(name, -W, -2.125f, 8.775f, 6.64f + W);
        Curve(go, new Vector2(4.55f, 2.09f), (-2f, 1.59f, 7f, 9f), (2f, 6.64f - W, 7f, 6.64f + W), new Vector2(7.5f, 6.64f));
        Wall(go.transform, "Collider0", -W - T, -2.125f, -W, 6.64f + W + T);
        Wall(go.transform, "Collider1", -W - T, 6.64f + W, 8.775f, 6.64f + W + T);
        Wall(go.transform, "Collider2", W, -2.125f, W + T, 2.09f);
        Wall(go.transform, "Collider3", 4.55f, 6.64f - W - T, 8.775f, 6.64f - W);
        // The inside of the turn, its outer corner on the lane's inner edge (radius 4.55 - W).
        Wall(go.transform, "Collider4", 2.39f, 2.09f, 4.55f, 4.25f);
        return go;
    }

    private static GameObject Curve180()
    {
        var go = Piece("Curve180", -6.05f, -W, 2.125f, 9.1f + W);
        Curve(go, new Vector2(0, 4.55f), (-7f, -2f, 0.5f, 11.1f), (-3f, 9.1f - W, 2.125f, 9.1f + W), new Vector2(1.5f, 9.1f));
        Wall(go.transform, "Collider0", -6.55f, -W - T, -6.05f, 9.1f + W + T);
        Wall(go.transform, "Collider1", -6.55f, -W - T, 2.125f, -W);
        Wall(go.transform, "Collider2", -6.55f, 9.1f + W, 2.125f, 9.1f + W + T);
        Wall(go.transform, "Collider3", -2f, W, 2.125f, 9.1f - W);
        return go;
    }

    private static GameObject Curve360()
    {
        const float r = 3f, lane = -14.95f, py = lane + r, top = py + r + 0.9f;
        var go = Piece("Curve360", -2 * r - 1, -20.855f, 12.765f, top);
        Curve(go, new Vector2(-r, py), (-2 * r - 1.5f, py - 0.35f, W, top + T), (-2 * r - 0.5f, lane - W, -W, lane + W), new Vector2(4f, lane));
        Wall(go.transform, "Collider0", -W - T, -20.855f, -W, lane - W - 0.6f);
        Wall(go.transform, "Collider1", W, -20.855f, W + T, lane - W - 0.6f);
        Wall(go.transform, "Collider2", W, lane + W + 0.6f, W + T, top + T);
        Wall(go.transform, "Collider3", -2 * r - 1.5f, lane - W - T, -2 * r - 1, top + T);
        Wall(go.transform, "Collider4", -2 * r - 1.5f, top, W + T, top + T);
        // The way out crosses the way in: these two stay unarmed until the car is in the loop.
        Wall(go.transform, "GameObjectColliderOuter0", -2 * r - 1.5f, lane - W - T, 12.765f, lane - W);
        Wall(go.transform, "GameObjectColliderOuter1", -r - 1.5f, lane + W, 12.765f, lane + W + T);
        Art(New("New Sprite (6)", go.transform, 0, lane));
        Art(New("New Sprite (7)", go.transform, 0, lane));
        return go;
    }
}
