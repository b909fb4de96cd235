// The host: does the Unity player's part and no more. Boots the persistent _data object,
// loads the scene "level", runs frames and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Boot runs one frame before the prompt; the loop stops at end of input, on a "quit" line, or
    /// once Engine.quit is set.
    /// </summary>
    public static void Main()
    {
        Boot();
        Console.WriteLine("commands: press PATH, swipe left|right, drag DX DY, wait SECONDS, show [PATH], quit");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Do(line);
    }

    /// <summary>
    /// Register comes before the load request because a frame looks the scene up in Engine.scenes.
    /// Utils goes on first: its Awake sets Utils.m_instance and reads the saved settings that
    /// audionlogic uses when it plays.
    /// </summary>
    public static void Boot()
    {
        Scenes.Register();
        Engine.Reset();
        GameObject data = new GameObject("_data");
        data.AddComponent<Utils>();
        data.AddComponent<audionlogic>();
        data.AddComponent<Iap>();
        data.AddComponent<ShowModule>();
        Application.LoadLevelAsync("level");
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Extra spaces produce no empty words, but a missing argument makes words[1] or words[2]
        // throw.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "press":
                // Takes the most recently made active object at that path that has an enabled
                // tk2dButton.
                GameObject target = Find(words[1], go => Array.Exists(go.GetComponents<tk2dButton>(), b => b.enabled));
                if (target == null)
                    Console.WriteLine("no active button " + words[1]);
                else
                    target.GetComponent<tk2dButton>().Press();
                break;
            case "swipe":
                // Any word but "left" swipes right; with no active level object, nothing is sent.
                GameObject.Find("level")?.SendMessage("OnSwipe", new SwipeGesture { Direction = words[1] == "left" ? SwipeDirection.Left : SwipeDirection.Right });
                break;
            case "drag":
                Vector2 move = new Vector2(Number(words[1]), Number(words[2]));
                GameObject.Find("level")?.SendMessage("OnDrag", new DragGesture { Phase = ContinuousGesturePhase.Updated, DeltaMove = move, TotalMove = move });
                break;
            case "wait":
                // "wait 0.1" runs about three frames of 1/30 s; float rounding may add one more.
                for (float t = 0; t < Number(words[1]); t += Engine.frameTime)
                    Engine.Frame();
                return;
            case "show":
                // With a path, only the last matching active object and its subtree are printed;
                // without one, every root object is.
                GameObject root = words.Length > 1 ? Find(words[1]) : null;
                if (words.Length > 1 && root == null)
                    Console.WriteLine("nothing active at " + words[1]);
                foreach (GameObject go in Engine.objects)
                    if (words.Length > 1 ? go == root : go.transform.parent == null)
                        Show(go, "");
                return;
            default:
                Console.WriteLine("unknown command " + words[0]);
                return;
        }
        // Only press, swipe and drag reach this frame, so Start, Update and coroutines react
        // before the next command is read.
        Engine.Frame();
    }

    private static float Number(string s)
    {
        // InvariantCulture keeps "0.5" meaning one half whatever the system locale is.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints an active object and its active children with what a player sees.</summary>
    private static void Show(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree, including children that are active
        // themselves.
        if (!go.activeSelf)
            return;
        string line = indent + go.name + " " + go.transform.position + (go.tag == "Untagged" ? "" : " #" + go.tag)
            + (go.transform.eulerAngles.z == 0 ? "" : " rotated " + go.transform.eulerAngles.z);
        // GetComponents lists only attached components, so printing never creates the blank
        // placeholders that GetComponent would.
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is tk2dButton button)
                line += button.enabled ? " [button]" : " [button off]";
            else if (c is tk2dSprite sprite)
                line += " sprite " + sprite.spriteId + " alpha " + sprite.color.a;
            else if (c is tk2dTextMesh text)
                line += " \"" + text.text + "\"";
            else if (c is UILabel label)
                line += " \"" + label.text + "\"";
            else if (c is tk2dUIScrollbar bar)
                line += " slider " + bar.Value;
            else if (c is tk2dUIScrollableArea area)
                line += " scroll " + area.ContentLength;
            else if (c is SkeletonAnimation anim)
                line += " animation " + anim.AnimationName;
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
            Show(child.gameObject, indent + "  ");
    }

    /// <summary>The last made active object whose path ends with PATH and that fits.</summary>
    public static GameObject Find(string path, Predicate<GameObject> fits = null)
    {
        // Later objects overwrite earlier matches, so the newest one wins. The "/" prefix stops
        // "exit" from matching "btn_exit", while "data/btn_tip_exit" matches
        // "tip(Clone)/data/btn_tip_exit".
        GameObject found = null;
        foreach (GameObject go in Engine.objects)
        {
            string full = Engine.PathOf(go);
            if (go.activeInHierarchy && (full == path || full.EndsWith("/" + path)) && (fits == null || fits(go)))
                found = go;
        }
        return found;
    }
}
