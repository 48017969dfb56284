/*
 * Drives a game scene from a text script, one command per line. Each line that is not blank and
 * does not start with # is split on spaces and dispatched by its first word. Pointer and key input
 * is turned into frames: each frame hands the pointer position, press state and keys to Input.Set,
 * then advances the game by one thirtieth of a second with Player.Step. The pointer field carries
 * the last position forward, so key and wait leave the pointer where the last tap or drag put it.
 * An exception from a line is printed after "?" and the script goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game at 30 frames a second and the commands typed at it: tap, drag, key, wait, net,
/// show and menu (see README).
/// </summary>
public class Commands
{
    /// <summary>
    /// One frame in seconds; wait turns seconds into frames at 30 a second, so "wait 1.5" runs
    /// Round(45) = 45 frames.
    /// </summary>
    const float Frame = 1f / 30;
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Position of the last frame sent; key and wait reuse it so the pointer does not jump.
    /// </summary>
    Vector3 pointer;

    /// <summary>Loads a scene and runs its first frame, where its objects start.</summary>
    public static void Start(int scene)
    {
        Player.LoadScene(scene);
        Player.Step(Frame);
    }

    public void Run(TextReader input)
    {
        string line;
        // Stops at the end of the input or as soon as the game has quit, whichever comes first.
        while (!Player.HasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // RemoveEmptyEntries keeps double spaces from making empty words, and a trimmed
            // non-empty line always gives at least words[0].
            try { Execute(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Print("? " + e.Message); }
        }
    }

    static void Print(string line) { Player.output.WriteLine(line); }

    void Execute(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                int times = 1;
                // The last word counts as a repeat count only when there are at least three words:
                // "tap Door 2" taps Door twice, while "tap 3" taps an object named 3.
                bool counted = words.Length > 2 && int.TryParse(words[words.Length - 1], out times);
                // A failed TryParse writes 0 to times, so it is set back to 1 here.
                if (!counted) times = 1;
                var at = Centre(Find(Rest(words, 1, counted ? 1 : 0), true));
                // Each tap is one pressed frame and one released frame at the same point; a count
                // of 0 or less sends no frames, but the object must still be found.
                for (int i = times; i > 0; i--)
                {
                    Frames(1, at, true);
                    Frames(1, at, false);
                }
                break;
            case "drag":
                Vector3 from = Screen(Number(words[1]), Number(words[2])), to = Screen(Number(words[3]), Number(words[4]));
                Frames(1, from, true);
                // Five moves at 20 % steps, the fifth already at the end point, then one released
                // frame: seven frames for every drag.
                for (int i = 1; i <= 5; i++) Frames(1, from + (to - from) * (i / 5f), true);
                Frames(1, to, false);
                break;
            case "key":
                // Enum.Parse is case-sensitive and throws on an unknown key name, which Run prints
                // after "?".
                Frames(1, pointer, false, (KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "wait":
                Frames((int)Math.Round(Number(words[1]) * 30), pointer, false);
                break;
            case "net":
                // Any word other than lan sets the network to unreachable.
                Application.internetReachability = words[1] == "lan" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "show":
                if (words.Length > 1) Show(Find(Rest(words, 1, 0), true).transform, 0);
                else foreach (var root in Player.Roots) Show(root.transform, 0);
                break;
            case "menu":
                // Inactive objects are accepted here; the label is every word after the object
                // name.
                Menu(Find(words[1], false), string.Join(" ", words, 2, words.Length - 2));
                break;
            default:
                Print("? unknown command " + words[0]);
                break;
        }
    }

    void Frames(int count, Vector3 at, bool pressed, params KeyCode[] keys)
    {
        // Stored even when count is 0, so a zero wait still moves the pointer.
        pointer = at;
        for (int i = 0; i < count && !Player.HasQuit; i++)
        {
            Input.Set(at, pressed, keys);
            Player.Step(Frame);
        }
    }

    /// <summary>A name may hold spaces ("Main Camera").</summary>
    static string Rest(string[] words, int from, int dropLast) { return string.Join(" ", words, from, words.Length - from - dropLast); }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, Invariant); }

    /// <summary>World points, as show prints them, to the screen.</summary>
    static Vector3 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y)); }

    /// <summary>
    /// The centre of a 2D collider when there is one, otherwise the transform's position; z is
    /// dropped before projecting.
    /// </summary>
    static Vector3 Centre(GameObject go)
    {
        var collider = go.GetComponent<Collider2D>();
        Vector2 world = collider != null ? collider.bounds.center : (Vector2)go.transform.position;
        return Screen(world.x, world.y);
    }

    /// <summary>
    /// Takes the first active match in depth-first order over Player.Roots; only when none is
    /// active and activeOnly is false does it fall back to the first match of any state.
    /// </summary>
    static GameObject Find(string name, bool activeOnly)
    {
        var found = new List<GameObject>();
        foreach (var root in Player.Roots) Collect(root.transform, name, found);
        var go = found.Find(o => o.activeInHierarchy) ?? (activeOnly ? null : found.Find(o => true));
        if (go == null) throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object " + name);
        return go;
    }

    /// <summary>
    /// Pre-order and including inactive children, so a parent comes before its children in the
    /// list.
    /// </summary>
    static void Collect(Transform t, string name, List<GameObject> found)
    {
        if (t.name == name) found.Add(t.gameObject);
        foreach (Transform child in t) Collect(child, name, found);
    }

    /// <summary>Runs the [ContextMenu] method of that label, as the editor's menu would.</summary>
    static void Menu(GameObject go, string label)
    {
        // The first component in order with a method of that label wins. GetMethods does not
        // return private methods declared in base classes, and Invoke with no arguments throws for
        // a method that takes parameters.
        foreach (var c in go.GetComponents<Component>())
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var item = m.GetCustomAttribute<ContextMenu>();
                if (item == null || item.menuItem != label) continue;
                m.Invoke(c, null);
                return;
            }
        throw new ArgumentException("no menu " + label + " on " + go.name);
    }

    static void Show(Transform t, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeSelf) return;
        // Two spaces of indent per level of depth.
        Print(new string(' ', 2 * depth) + Describe(t.gameObject));
        foreach (Transform child in t) Show(child, depth + 1);
    }

    /// <summary>Name, then what the object shows: label text, sprite, size, alpha below 1,
    /// the centre of an enabled collider, and the state of cameras, sliders, renderers and
    /// particles.</summary>
    static string Describe(GameObject go)
    {
        var parts = new List<string> { go.name };
        var turn = go.transform.localRotation.zAngle;
        // Angles within 0.01 of 0 or of 360 count as unturned, so 359.995 prints nothing.
        if (Math.Abs(turn) > 0.01f && Math.Abs(turn - 360) > 0.01f) parts.Add("turned " + turn.ToString("0.#", Invariant));
        if (go.transform.localScale != Vector3.one) parts.Add("scale=" + go.transform.localScale);
        foreach (var c in go.GetComponents<Component>())
        {
            // Labels and sprites are widgets too, so they are described here and never reach the
            // checks below.
            if (c is UIWidget w && w.enabled)
            {
                if (c is UILabel label) parts.Add("\"" + label.text + "\"");
                if (c is UISprite sprite && sprite.atlas != null) parts.Add("[" + sprite.spriteName + "]");
                parts.Add(w.width + "x" + w.height);
                if (w.alpha < 1) parts.Add("alpha=" + w.alpha.ToString("0.##", Invariant));
            }
            else if (c is Collider2D collider && collider.enabled)
                parts.Add("at " + new Vector3(collider.bounds.center.x, collider.bounds.center.y, go.transform.position.z));
            else if (c is Camera camera)
            {
                parts.Add(camera.enabled ? "camera" : "camera off");
                if (camera.rect != new Rect(0, 0, 1, 1))
                    parts.Add("rect=" + new Vector2(camera.rect.x, camera.rect.y) + " " + new Vector2(camera.rect.width, camera.rect.height));
            }
            else if (c is UISlider slider) parts.Add("value=" + slider.value.ToString("0.##", Invariant));
            else if (c is ParticleSystem particles && particles.isPlaying && particles.emission.enabled)
                parts.Add("particles at " + (Vector2)go.transform.position);
            else if (c is ParticleSystemRenderer) continue;
            else if (c is Renderer renderer) parts.Add("color=" + renderer.sharedMaterial.color);
            else if (c is UnityEngine.UI.Image image) parts.Add("color=" + image.color);
        }
        return string.Join(" ", parts);
    }
}
