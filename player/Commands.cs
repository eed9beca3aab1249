// The user's commands, one per line: tap, drag, key, type, wait, show, pause, resume, net, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Commands
{
    /// <summary>Runs one command; false ends the program.</summary>
    public static bool Run(string line)
    {
        // At most three parts: the third keeps the rest of the line with its inner spaces, so
        // "type Search hello world" gives "type", "Search" and "hello world".
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and keep the program running.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        string arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            // Joins the name's second word back on, so "tap Play Button" looks up "Play Button".
            case "tap": Tap(parts.Length > 2 ? arg + " " + parts[2] : arg); break;
            case "drag": Drag(arg, parts.Length > 2 ? parts[2] : ""); break;
            case "key": Key(arg); break;
            case "type": Type(arg, parts.Length > 2 ? parts[2] : ""); break;
            // The seconds are parsed with the invariant culture; text that isn't a number throws
            // out of Run.
            case "wait": Program.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            case "pause": EngineLoop.SetPaused(true); break;
            case "resume": EngineLoop.SetPaused(false); break;
            // Sets the flag true unless the argument is exactly "off", so a bare "net" also turns
            // it on.
            case "net": Application.online = arg != "off"; break;
            case "quit": return false;
            default: Console.Out.WriteLine("unknown command: " + parts[0]); break;
        }
        return true;
    }

    /// <summary>
    /// Builds the path from the root down by recursing on the parent, as in "Canvas/Lobby/Play".
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    /// <summary>The active object so named, or whose path ends with the given A/B/C.</summary>
    public static GameObject Find(string name)
    {
        // Takes the first match in walk order, by bare name, full path or path suffix, so
        // "Lobby/Play" matches "Canvas/Lobby/Play". With duplicate names, the first match depends
        // on the order the roots come back.
        foreach (GameObject g in Active())
        {
            string path = PathOf(g.transform);
            if (g.name == name || path == name || path.EndsWith("/" + name)) return g;
        }
        // Callers check for null and return; this message is the only report.
        Console.Out.WriteLine("not found: " + name);
        return null;
    }

    static IEnumerable<GameObject> Active()
    {
        foreach (Transform root in Roots())
            foreach (GameObject g in Walk(root))
                yield return g;
    }

    static IEnumerable<Transform> Roots()
    {
        // ToList takes the roots once, before any walk starts.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
    }

    static IEnumerable<GameObject> Walk(Transform t)
    {
        // An object that is inactive in the hierarchy cuts off its whole subtree.
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject g in Walk(t.GetChild(i))) yield return g;
    }

    /// <summary>
    /// With null, the target is cleared but the mouse position is left where it was.
    /// </summary>
    static void Point(GameObject target)
    {
        Input.pointerTarget = target;
        if (target != null) Input.mousePosition = target.transform.position;
    }

    /// <summary>
    /// Tries a Button first, then a Toggle, then a plain pointer press. A disabled Button or Toggle
    /// falls through to the press. A Button that can't be interacted with prints a message, while
    /// such a Toggle is skipped silently.
    /// </summary>
    static void Tap(string name)
    {
        GameObject g = Find(name);
        if (g == null) return;
        Button button = g.GetComponent<Button>();
        if (button != null && button.enabled)
        {
            if (button.interactable) button.onClick.Invoke();
            else Console.Out.WriteLine("not interactable: " + name);
            return;
        }
        Toggle toggle = g.GetComponent<Toggle>();
        if (toggle != null && toggle.enabled)
        {
            if (toggle.interactable) toggle.isOn = !toggle.isOn;
            return;
        }
        // The press is held for two frames and a frame runs after release, so the down and up
        // states each land in their own frames.
        Point(g);
        Input.PressMouse();
        Program.Frame();
        Program.Frame();
        Input.ReleaseMouse();
        Program.Frame();
        Point(null);
    }

    /// <summary>
    /// If either name is missing, "not found" is printed and nothing moves; an empty target name
    /// also counts as missing.
    /// </summary>
    static void Drag(string name, string targetName)
    {
        GameObject g = Find(name), target = Find(targetName);
        if (g == null || target == null) return;
        Point(g);
        Input.PressMouse();
        Program.Frame();
        Vector3 from = g.transform.position, to = target.transform.position;
        // Twelve steps with factor i/12, so the last step reaches exactly the target's position.
        // The whole drag runs sixteen frames.
        for (int i = 1; i <= 12; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 12f);
            Program.Frame();
        }
        Point(target);
        Program.Frame();
        Input.ReleaseMouse();
        Program.Frame();
        Point(null);
    }

    static void Key(string name)
    {
        // The key name is matched case-insensitively, so "space" gives KeyCode.Space. The key is
        // held for exactly one frame.
        if (!Enum.TryParse(name, true, out KeyCode key)) { Console.Out.WriteLine("unknown key: " + name); return; }
        Input.PressKey(key);
        Program.Frame();
        Input.ReleaseKey(key);
    }

    /// <summary>
    /// Sets the whole text at once, then fires end-edit with that same text; no per-character
    /// changes are sent.
    /// </summary>
    static void Type(string name, string text)
    {
        GameObject g = Find(name);
        InputField field = g != null ? g.GetComponent<InputField>() : null;
        if (field == null) { if (g != null) Console.Out.WriteLine("no input field: " + name); return; }
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    /// <summary>Prints the active objects that carry text, in hierarchy order.</summary>
    static void Show()
    {
        // Disabled behaviours are skipped. Components that aren't Behaviours are always checked,
        // and newlines are flattened so each entry stays on one line.
        foreach (GameObject g in Active())
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                string text = TextOf(c);
                if (!string.IsNullOrEmpty(text)) Console.Out.WriteLine("  " + PathOf(g.transform) + ": " + text.Replace("\n", " "));
            }
    }

    /// <summary>
    /// Text and TextMesh are read directly, and InputField yields nothing. Any other component is
    /// read only if its type's namespace is TMPro, taking a "text" property before a "text" field;
    /// a value that isn't a string becomes null.
    /// </summary>
    static string TextOf(Component c)
    {
        if (c is Text t) return t.text;
        if (c is TextMesh m) return m.text;
        if (c is InputField) return null;
        PropertyInfo p = c.GetType().GetProperty("text");
        FieldInfo f = c.GetType().GetField("text");
        if (c.GetType().Namespace == "TMPro") return (p != null ? p.GetValue(c) : f?.GetValue(c)) as string;
        return null;
    }
}
