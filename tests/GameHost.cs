using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using LSharpDLL;
using Xunit;

/// <summary>
/// Starts the game as the host does (a fresh save folder, the CSharpRoot object: boot, loading, the login screen),
/// enters the main city through the login screen, runs frames, and reads and taps the open windows' nodes.
/// </summary>
public class GameHost : IDisposable
{
    /// <summary>
    /// A new folder for each test, so no test reads another's save.
    /// </summary>
    public readonly string Save = Path.Combine(Path.GetTempPath(), "lsharp-save-" + Guid.NewGuid().ToString("N"));

    public GameHost() : this(true)
    {
    }

    protected GameHost(bool enter)
    {
        // Set before Boot so the game's save goes to this folder.
        Application.persistentDataPath = Save;
        Boot();
        if (enter)
        {
            Enter();
        }
    }

    /// <summary>
    /// The host starts (a new process: the main city not entered yet, the online chest's countdown from the start): the
    /// CSharpRoot object, frames until the login screen is up.
    /// </summary>
    public static void Boot()
    {
        // The next entry into the main city counts as the first of a new process.
        MainCityController.isfirstToMain = true;
        new GameObject("CSharpRoot").AddComponent<CSharpRoot>();
        RunUntil(() => View("loginui") != null);
    }

    /// <summary>The login screen's start, frames until the main city is up.</summary>
    public static void Enter()
    {
        Tap("loginui", "content/start");
        RunUntil(() => View("uimaincity") != null);
    }

    /// <summary>
    /// The host stops: quit, the CSharpRoot object and the open windows gone, and the waits of the process with it (a
    /// fight's delayed wave; the online chest's countdown starts afresh with the next process).
    /// </summary>
    public static void Stop()
    {
        LSharpInterface.Quit();
        foreach (string path in UIManager.GetOpenPaths())
        {
            UIManager.CloseUI(path);
        }
        SceneScriptManager.Init();
        UnityEngine.Object.Destroy(CSharpRoot.Instance.gameObject);
        UnityEngine.Object.Destroy(CSharpEnumerator.Instance.gameObject);
        // Clearing the controller's static instance lets the next process make a new one with a
        // fresh countdown.
        typeof(OnlineAwardController).GetField("_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Run(0f);
    }

    /// <summary>The host stops and starts again, and the player enters the main city.</summary>
    public static void Restart()
    {
        Stop();
        Boot();
        Enter();
    }

    /// <summary>The guide's two fights marked as played, and the game started again: a returning player.</summary>
    public static void Return()
    {
        UserGuidesInfo guide = Role.GetUserAllGuideSteps()[0];
        // The first two steps become 1; the rest of the string is kept after cutting off a prefix
        // of that length.
        guide.stepstate = "0,1|1,1|" + guide.stepstate.Substring("0,0|1,0|".Length);
        ServiceManager.UpdateGuideStepInfo(guide.id, 0, guide.stepstate);
        UserGuideController.getInstance().StartCheck();
        Restart();
    }

    public void Dispose()
    {
        Stop();
        Directory.Delete(Save, true);
    }

    public static void RunUntil(Func<bool> done)
    {
        // 900 frames of 1/30 s are the 30 s named in the message.
        for (int frame = 0; frame < 900 && !done(); frame++)
        {
            Run(0f);
        }
        Assert.True(done(), "still waiting after 30 s in " + Application.loadedLevelName + " with " + string.Join(", ", UIManager.GetOpenPaths()));
    }

    public static RoleObject Role
    {
        get { return ServiceManager.ServiceScene.GetMainRole(); }
    }

    /// <summary>Frames of 1/30 s for that long (at least one).</summary>
    public static void Run(float seconds)
    {
        // do-while, so Run(0) still runs one frame.
        do
        {
            PlayerLoop.RunFrame();
            seconds -= 1f / 30f;
        }
        while (seconds > 0f);
    }

    /// <summary>The root of the open window of that view (its file name), or null.</summary>
    public static Transform View(string name)
    {
        Camera ui = IHelp.GetUICamera();
        Transform camera = ui == null ? null : ui.transform;
        for (int i = 0; camera != null && i < camera.childCount; i++)
        {
            // A window is found by name under any layer below the UI camera.
            Transform view = camera.GetChild(i).FindChild(name);
            if (view != null)
            {
                return view;
            }
        }
        return null;
    }

    public static GameObject Node(string view, string path)
    {
        Transform root = View(view);
        Assert.True(root != null, view + " is not open");
        Transform node = root.FindChild(path);
        Assert.True(node != null, view + " has no " + path);
        return node.gameObject;
    }

    public static void Tap(string view, string path)
    {
        Assert.True(UICamera.Tap(Node(view, path)), "nobody listens on " + view + "/" + path);
        Run(0.1f);
    }

    /// <summary>The texts of the floating hints on screen, oldest first.</summary>
    public static List<string> Hints()
    {
        List<string> hints = new List<string>();
        Transform root = IHelp.GetUICamera().transform.parent;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform hint = root.GetChild(i).FindChild("hint/Label");
            if (root.GetChild(i).name == "hintui" && hint.gameObject.activeInHierarchy)
            {
                hints.Add(hint.GetComponent<UILabel>().text);
            }
        }
        return hints;
    }

    public static string Text(string view, string path)
    {
        return Node(view, path).GetComponent<UILabel>().text;
    }
}
