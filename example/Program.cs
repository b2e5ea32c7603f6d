/*
 * Boots a scene and then drives it from standard input. Each line runs through Command, which
 * takes a snapshot of the screen, applies one input, steps the engine and returns the difference.
 * "show" returns the whole screen instead. Screen walks the active hierarchy depth first into
 * (path, description, depth) tuples. Describe and Col turn each object into what a player would
 * see, and Changes compares two snapshots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. `dotnet run --project example [-- SCENE]` boots the main
/// scene with SCENE as the level (SlingDrift, LondingMap, ExampleGamePlay; "Library" runs the
/// library example alone), then reads commands from standard input, one a line, and prints what a
/// player would see.
/// </summary>
public static class Program
{
    private const string Help = "commands: wait S | hold | release | click PATH | drag PATH DX DY | pause | resume | show [PATH] | quit";

    public static void Main(string[] args)
    {
        // With the invariant culture, formatted numbers always use '.' whatever the machine's
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var scene = args.Length > 0 ? args[0] : "SlingDrift";
        if (scene == "Library") {
            Scenes.RegisterAll();
            EngineHost.LoadScene("Library");
        } else {
            Scenes.Boot(scene);
        }
        // Advances the engine half a second before the first screen is printed.
        EngineHost.Run(0.5f);
        Console.WriteLine(Help);
        Console.WriteLine(Command("show"));
        string line;
        // The loop stops at the end of input or at a "quit" line; spaces around it don't matter.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            try {
                if (line.Trim().Length > 0) Console.WriteLine(Command(line));
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine(Help);
            }
        }
    }

    /// <summary>Runs one command line; returns what it shows: the screen, what changed, or an error.</summary>
    public static string Command(string line)
    {
        // Because empty entries are removed, "drag  Pages -300  0" still gives four words.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // GameObject.Find only finds active objects, which is why a miss is reported as "no active
        // object".
        var go = a.Length > 1 ? GameObject.Find(a[1]) : null;
        if (a[0] == "show") {
            // Each line is indented two spaces per depth and shows only the last path segment. For
            // example "Library/Pages/Content" at depth 2 prints as four spaces, then "Content",
            // then its description.
            return a.Length > 1 && go == null ? "no active object " + a[1]
                : string.Join("\n", Screen(go).Select(x => new string(' ', 2 * x.Item3) + x.Item1.Substring(x.Item1.LastIndexOf('/') + 1) + x.Item2));
        }
        // This snapshot is taken before the action, so Changes reports only what the command
        // altered.
        var before = Screen(null);
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0]) {
            // wait, pause and resume report at once, without the extra Step below.
            case "wait": EngineHost.Run(F(1)); return Changes(before);
            case "hold": EngineHost.SetMouseButton(true); break;
            case "release": EngineHost.SetMouseButton(false); break;
            case "pause": EngineHost.SetApplicationPause(true); return Changes(before);
            case "resume": EngineHost.SetApplicationPause(false); return Changes(before);
            case "click" when go != null:
                ExecuteEvents.ExecuteHierarchy(go, Pointer(go), ExecuteEvents.pointerClickHandler);
                break;
            // A drag needs both DX and DY. A short drag, or a click or drag on a missing object,
            // falls to the case that follows.
            case "drag" when go != null && a.Length > 3:
                // A drag on a ScrollRect moves its content.
                var moved = go.GetComponent<ScrollRect>() != null ? go.GetComponent<ScrollRect>().content : go.transform;
                // UI objects move in anchored units; any other transform moves in world x and y.
                if (moved is RectTransform rect) rect.anchoredPosition += new Vector2(F(2), F(3));
                else moved.position += new Vector3(F(2), F(3), 0);
                // Only endDrag is sent, after the move, so handlers see the final position.
                ExecuteEvents.ExecuteHierarchy(go, Pointer(go), ExecuteEvents.endDragHandler);
                break;
            case "click": case "drag": return a.Length > 1 ? "no active object " + a[1] : Help;
            default: return Help;
        }
        // One engine step lets the input's effects land before the difference is taken.
        EngineHost.Step();
        return Changes(before);
    }

    private static PointerEventData Pointer(GameObject go) => new PointerEventData(EventSystem.current) { pointerEnter = go, pointerPress = go };

    /// <summary>Each active object under root (or of every scene) as (path, what a player sees, depth).</summary>
    private static List<(string, string, int)> Screen(GameObject root)
    {
        var list = new List<(string, string, int)>();
        void Add(Transform t, string path, int depth) {
            // An inactive object hides its whole subtree, since activeInHierarchy is false for
            // every child under it.
            if (!t.gameObject.activeInHierarchy) return;
            list.Add((path, Describe(t.gameObject), depth));
            foreach (Transform child in t) Add(child, path + "/" + child.name, depth + 1);
        }
        foreach (var go in root != null ? new[] { root } : EngineHost.AllRootObjects()) Add(go.transform, go.name, 0);
        return list;
    }

    private static string Changes(List<(string, string, int)> before)
    {
        var after = Screen(null);
        // Both lists are used as multisets. Each after entry removes one equal path+description
        // from was, and any that match nothing become "+" lines (new or changed objects). Each
        // before entry removes one equal path from paths, and any whose path is gone become "-"
        // lines.
        var was = before.Select(x => x.Item1 + x.Item2).ToList();
        var paths = after.Select(x => x.Item1).ToList();
        var lines = after.Where(x => !was.Remove(x.Item1 + x.Item2)).Select(x => "+ " + x.Item1 + x.Item2)
            .Concat(before.Where(x => !paths.Remove(x.Item1)).Select(x => "- " + x.Item1)).ToList();
        if (lines.Count == 0) return "(no change)";
        // The output is capped at 30 lines: 45 changes print 30 lines, then "... 15 more".
        return string.Join("\n", lines.Take(30)) + (lines.Count > 30 ? $"\n... {lines.Count - 30} more" : "");
    }

    /// <summary>What a player sees of it, compact: texts, sprites and colours, position, heading, scale, sound.</summary>
    private static string Describe(GameObject go)
    {
        var s = "";
        foreach (var c in go.GetComponents<Component>()) {
            switch (c) {
                case Text t: s += $" \"{t.text}\"" + Col(t.color); break;
                case TextMesh m: s += $" \"{m.text}\"" + Col(m.color); break;
                // Fill is shown only when it is below 1, for example " fill 0.25".
                case Image i: s += (i.sprite != null ? " [" + i.sprite.name + "]" : "") + Col(i.color) + (i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : ""); break;
                case SpriteRenderer r when r.enabled: s += (r.sprite != null ? " [" + r.sprite.name + "]" : "") + Col(r.color); break;
                case Toggle g: s += g.isOn ? " (on)" : " (off)"; break;
                case Button b when !b.enabled: s += " (disabled)"; break;
                case AudioSource a when a.isPlaying && a.volume * AudioListener.volume > 0: s += " playing " + a.lastPlayed?.name; break;
            }
        }
        var tr = go.transform;
        // A zero position is left out, as are headings near 0 or 360, since eulerAngles are in [0,
        // 360).
        Vector2 p = tr is RectTransform rt ? rt.anchoredPosition : (Vector2)tr.position;
        if (p != Vector2.zero) s += $" at {p.x:0.##},{p.y:0.##}";
        var heading = tr.eulerAngles.z;
        if (Mathf.Abs(heading) > 0.01f && Mathf.Abs(heading - 360) > 0.01f) s += $" heading {heading:0.#}";
        if (tr.localScale.x != 1) s += $" x{tr.localScale.x:0.##}";
        return s;
    }

    /// <summary>
    /// White prints nothing. Any other colour prints as hex RRGGBB, with alpha added only when
    /// below 1. Color.red gives " #FF0000", and (0, 0, 0, 0.5) gives " #0000007F".
    /// </summary>
    private static string Col(Color c) => c == Color.white ? "" : $" #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}" + (c.a < 1 ? $"{(int)(c.a * 255):X2}" : "");
}
