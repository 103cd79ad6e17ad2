using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game on the engine stand-in as the host does (a fresh save folder, the CSharpRoot object, the scene),
/// runs frames, and reads and taps the open windows' nodes.
/// </summary>
public class GameHost : IDisposable
{
    public readonly string Save = Path.Combine(Path.GetTempPath(), "lsharp-save-" + Guid.NewGuid().ToString("N"));

    public GameHost(string scene = "Main")
    {
        Application.persistentDataPath = Save;
        IHelp.SetSettings();
        SceneScriptManager.Init();
        IClientEventManager.Init();
        UIManager.Init();
        ConfigManager.Instance.Init();
        Application.LoadLevel(scene);
        Run(0f);
        if (CSharpRoot.Instance == null)
        {
            GameObject root = new GameObject("CSharpRoot");
            UnityEngine.Object.DontDestroyOnLoad(root);
            root.AddComponent<CSharpRoot>();
        }
        SwitchLevel.SetCurrentSceneName(scene);
        UIManager.SetContainer();
        MsgHintController.getInstance().Init(Resources.Load("force/ui/msgboxui/hintui"));
        MsgHintController.getInstance().SetRoot(IHelp.GetUICamera().transform.parent);
        ServiceManager.InitService();
    }

    public void Dispose()
    {
        foreach (string path in UIManager.GetOpenPaths())
        {
            UIManager.CloseUI(path);
        }
        SceneScriptManager.Init();
        DBUserInfoManager.CloseLocalDB();
        Run(0f);
        Directory.Delete(Save, true);
    }

    public static RoleObject Role
    {
        get { return ServiceManager.ServiceScene.GetMainRole(); }
    }

    /// <summary>Frames of 1/30 s for that long (at least one).</summary>
    public static void Run(float seconds)
    {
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
        Transform camera = IHelp.GetUICamera().transform;
        for (int i = 0; i < camera.childCount; i++)
        {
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
