using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the screens' controllers: InitUI opens the controller's view under the container of its anchor,
/// DestroyUI (or UIManager.CloseUI of its path) closes it. Controllers also carry events of their own.
/// </summary>
public class IController : EventDispatcher
{
    private UIBase mUI;
    private VoidDelegate mCloseCallBack;

    public IController()
    {
    }

    public virtual int GetAnchor()
    {
        return 4;
    }

    public virtual bool GetPop()
    {
        return false;
    }

    /// <summary>The opening effect of a pop window; nothing is drawn here, so none plays.</summary>
    public virtual int GetPopEffect()
    {
        return 0;
    }

    public virtual Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public virtual string GetUIPath()
    {
        return string.Empty;
    }

    public bool GetUIInited
    {
        get { return mUI != null; }
    }

    protected void InitUI(UIBase ui)
    {
        string path = GetUIPath();
        Object prefab = IResManager.Instance.GetRes(path, ComTool.GetABNameByPath(path));
        GameObject go = GameObjectTool.Instantiate(prefab);
        go.name = ComTool.GetABNameByPath(path);
        go.transform.SetParent(UIManager.GetContainer(GetAnchor()), false);
        go.transform.localPosition = GetOffset();
        go.transform.localScale = Vector3.one;
        ui.UIRoot = go;
        ui.transform = go.transform;
        mUI = ui;
        UIManager.Open(path, this, ui, GetPop());
        ui.OnInit();
    }

    /// <summary>Called once when the window closes.</summary>
    public void SetCloseCallBack(VoidDelegate callBack)
    {
        mCloseCallBack = callBack;
    }

    public virtual void DestroyUI()
    {
        if (mUI == null)
        {
            return;
        }
        UIBase ui = mUI;
        mUI = null;
        UIManager.Closed(this);
        ui.Destroy();
        VoidDelegate callBack = mCloseCallBack;
        mCloseCallBack = null;
        if (callBack != null)
        {
            callBack();
        }
    }
}

/// <summary>The open windows by view path, and the containers (one per anchor) under the scene's UI camera.</summary>
public static class UIManager
{
    private class OpenUI
    {
        public string path;
        public IController controller;
        public UIBase ui;
    }

    private static List<OpenUI> mOpen = new List<OpenUI>();

    public static void Init()
    {
        mOpen = new List<OpenUI>();
        IClientEventManager.ClientDispatcher.AddEventListener("Event_UIReFresh", OnUIReFresh);
    }

    private static void OnUIReFresh(object args)
    {
        foreach (OpenUI open in mOpen.ToArray())
        {
            open.ui.UIFresh(args);
        }
    }

    /// <summary>After a scene load: the windows of the old scene are gone with it.</summary>
    public static void SetContainer()
    {
        CloseAll();
    }

    /// <summary>A scene is left: its windows close, their close callbacks not called.</summary>
    public static void CloseAll()
    {
        foreach (OpenUI open in mOpen.ToArray())
        {
            open.controller.SetCloseCallBack(null);
            open.controller.DestroyUI();
        }
    }

    public static Transform GetContainer(int anchor)
    {
        Transform camera = IHelp.GetUICamera().transform;
        Transform container = camera.FindChild("anchor" + anchor);
        if (container == null)
        {
            container = new GameObject("anchor" + anchor).transform;
            container.SetParent(camera, false);
        }
        return container;
    }

    public static void Open(string path, IController controller, UIBase ui, bool pop)
    {
        int depth = 0;
        foreach (OpenUI open in mOpen)
        {
            depth = Mathf.Max(depth, open.ui.Depth);
        }
        // a pop window stands above every window open before it
        ui.Depth = pop ? depth + 10 : depth;
        UIPanel panel = ui.UIRoot.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = ui.Depth;
        }
        mOpen.Add(new OpenUI { path = path, controller = controller, ui = ui });
    }

    public static void Closed(IController controller)
    {
        mOpen.RemoveAll(open => open.controller == controller);
    }

    public static string GetPath(UIBase ui)
    {
        OpenUI open = mOpen.Find(o => o.ui == ui);
        return open == null ? null : open.path;
    }

    /// <summary>Closes the open window of that view; nothing when it is not open.</summary>
    public static void CloseUI(string path)
    {
        OpenUI open = mOpen.Find(o => o.path == path);
        if (open != null)
        {
            open.controller.DestroyUI();
        }
    }

    /// <summary>The open windows hidden (the win pose is shown without them), and shown again.</summary>
    public static void HideAllUI()
    {
        foreach (OpenUI open in mOpen)
        {
            open.ui.transform.gameObject.SetActive(false);
        }
    }

    public static void ShowAllUI()
    {
        foreach (OpenUI open in mOpen)
        {
            open.ui.transform.gameObject.SetActive(true);
        }
    }

    /// <summary>The open windows' view paths, oldest first.</summary>
    public static List<string> GetOpenPaths()
    {
        return mOpen.ConvertAll(open => open.path);
    }
}
