/*
 * Drives the game from a console instead of a screen. It points the data folder at Assets beside
 * the executable and the save folder at the --save argument, creates the root object, and steps
 * the player loop in frames of 1/30 s. Typed commands then stand in for input: ui prints the open
 * windows' active nodes, click taps a node by its printed path, wait runs frames, and quit sends
 * the back key. Each command that succeeds is followed by half a second of frames, then by the end
 * of any scene load, so the next ui sees a settled screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LSharpDLL;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: sets the data and save folders, creates the CSharpRoot object, runs frames of
/// 1/30 s, and between them reads typed commands (ui, click PATH, wait SECONDS, quit) standing in for the screen and
/// the finger.
/// </summary>
public static class Program
{
    const float Frame = 1f / 30f;

    public static void Main(string[] args)
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        int save = Array.IndexOf(args, "--save");
        // Without --save, or with --save as the last argument, the folder is "save" under the
        // working directory, made absolute.
        Application.persistentDataPath = Path.GetFullPath(save >= 0 && save + 1 < args.Length ? args[save + 1] : "save");
        Directory.CreateDirectory(Application.persistentDataPath);

        new GameObject("CSharpRoot").AddComponent<CSharpRoot>();
        Run(1f);
        // At most 900 frames (30 s of game time) wait for the first scene to leave Loading; after
        // that the console takes over either way.
        for (int frame = 0; frame < 900 && Application.loadedLevelName == "Loading"; frame++)
        {
            Run(Frame);
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps spaces inside a click path: "click a b" gives
            // the path "a b".
            string[] command = line.Trim().Split(new[] { ' ' }, 2);
            switch (command[0])
            {
                // A blank line, like an error below, skips the extra frames that a command gets.
                case "":
                    continue;
                case "ui":
                    PrintUI();
                    break;
                case "click":
                    Click(command.Length > 1 ? command[1] : string.Empty);
                    break;
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" parse in any locale; a bare wait runs one
                    // second.
                    if (!float.TryParse(command.Length > 1 ? command[1] : "1", System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("error: wait takes a number of seconds");
                        continue;
                    }
                    Run(seconds);
                    break;
                case "quit":
                    Quit();
                    return;
                default:
                    Console.WriteLine("error: unknown command " + command[0] + " (ui, click PATH, wait SECONDS, quit)");
                    continue;
            }
            Run(0.5f);
            // a scene change goes on until the next scene stands
            for (int frame = 0; frame < 900 && Application.loadedLevelName == "Loading"; frame++)
            {
                Run(Frame);
            }
        }
        Quit();
    }

    static void Run(float seconds)
    {
        // Runs about seconds / (1/30) frames, rounded up and subject to float drift: 1 s is about
        // 30 frames, 0.5 s about 15, and zero or less runs none.
        for (float t = 0f; t < seconds; t += Frame)
        {
            PlayerLoop.RunFrame(Frame);
        }
    }

    /// <summary>The back key: LSharpInterface.Quit, then the windows that the game opens on it.</summary>
    static void Quit()
    {
        LSharpInterface.Quit();
        Run(0.2f);
        foreach (KeyValuePair<string, Transform> view in OpenViews())
        {
            Console.WriteLine(view.Key);
        }
    }

    /// <summary>The open windows' roots by view path, oldest first.</summary>
    static List<KeyValuePair<string, Transform>> OpenViews()
    {
        List<KeyValuePair<string, Transform>> views = new List<KeyValuePair<string, Transform>>();
        Camera camera = IHelp.GetUICamera();
        if (camera == null)
        {
            return views;
        }
        foreach (string path in UIManager.GetOpenPaths())
        {
            // Each child of the UI camera is searched in turn; the first one holding a node with
            // the path's asset bundle name wins, and a path with no such node is left out.
            for (int i = 0; i < camera.transform.childCount; i++)
            {
                Transform view = camera.transform.GetChild(i).FindChild(ComTool.GetABNameByPath(path));
                if (view != null)
                {
                    views.Add(new KeyValuePair<string, Transform>(path, view));
                    break;
                }
            }
        }
        return views;
    }

    static void PrintUI()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (KeyValuePair<string, Transform> view in OpenViews())
        {
            Console.WriteLine(view.Key);
            PrintNodes(view.Value, view.Key);
        }
    }

    static void PrintNodes(Transform node, string path)
    {
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            // An inactive node is skipped with its whole subtree, so every printed node is active
            // all the way up.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string childPath = path + "/" + child.name;
            string line = "  " + childPath;
            UILabel label = child.GetComponent<UILabel>();
            UISprite sprite = child.GetComponent<UISprite>();
            AsynTexture texture = child.GetComponent<AsynTexture>();
            if (label != null && !string.IsNullOrEmpty(label.text)) line += "  \"" + label.text + "\"";
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line += "  sprite=" + sprite.spriteName;
            if (texture != null && !string.IsNullOrEmpty(texture.path)) line += "  texture=" + texture.path;
            if (child.GetComponent<UIEventListener>() != null && UICamera.Heard(child.gameObject)) line += "  [click]";
            Console.WriteLine(line);
            PrintNodes(child, childPath);
        }
    }

    static void Click(string path)
    {
        foreach (KeyValuePair<string, Transform> view in OpenViews())
        {
            // The path must be a view path plus '/'; the rest is looked up under that view's root,
            // and if the node is missing or the tap fails, the next matching view is tried.
            if (path.StartsWith(view.Key + "/"))
            {
                Transform node = view.Value.FindChild(path.Substring(view.Key.Length + 1));
                if (node != null && UICamera.Tap(node.gameObject))
                {
                    return;
                }
            }
        }
        Console.WriteLine("error: no active node with a click listener at " + path);
    }
}
