using UnityEngine;

/// <summary>A window: its controller loads the view, sets UIRoot and transform, then calls OnInit.</summary>
public class UIBase
{
    public GameObject UIRoot;
    public Transform transform;
    /// <summary>
    /// Set by OnInit and cleared by Destroy.
    /// </summary>
    public bool Inited;
    // the window's place in the stack of open windows, set when it opens
    public int Depth;

    public UIBase()
    {
    }

    public virtual void OnInit()
    {
        Inited = true;
    }

    /// <summary>"Event_UIReFresh" reaches every open window with its argument.</summary>
    public virtual void UIFresh(object args)
    {
    }

    /// <summary>Puts a scroll panel of this window just above the window.</summary>
    protected void SetSortOrder(UIPanel panel)
    {
        if (panel != null)
        {
            // Sets both the NGUI depth and the renderer sorting order, so the panel draws over the
            // window in both.
            panel.depth = Depth + 1;
            panel.sortingOrder = Depth + 1;
        }
    }

    public virtual void Destroy()
    {
        // Cleared before the view is destroyed.
        Inited = false;
        GameObjectTool.Destroy(UIRoot);
    }
}

/// <summary>A full window with the common top bar, whose close button (top/close) closes it.</summary>
public class UITop : UIBase
{
    private string mPath;
    private bool mCloseSelf = true;

    public override void OnInit()
    {
        base.OnInit();
        // Looked up once at init and used by the close button.
        mPath = UIManager.GetPath(this);
        // A window without top/close simply gets no close handler.
        Transform close = transform.FindChild("top/close");
        if (close != null)
        {
            UIEventListener.Get(close.gameObject).onClick = OnClickClose;
        }
    }

    /// <summary>Whether the close button closes the window itself (false: the window's own close leaves the scene).</summary>
    protected void SetTopClose(bool closeSelf)
    {
        mCloseSelf = closeSelf;
    }

    protected virtual void OnClickClose(GameObject go)
    {
        // When false the click does nothing here, and a subclass override handles it.
        if (mCloseSelf)
        {
            UIManager.CloseUI(mPath);
        }
    }
}

/// <summary>Where a list item is cloned: the template (root), its parent, place, scale and index (the clone's name).</summary>
public class DragItemData
{
    public Vector3 position;
    public Vector3 scale = Vector3.one;
    public Transform parent;
    public GameObject root;
    public int index;
}

/// <summary>A list item (a card, a row) cloned from a template; Init builds it once the clone exists.</summary>
public class UIDragItem
{
    public GameObject root;
    public Transform gameObject;
    /// <summary>
    /// True only while this item holds a clone it made.
    /// </summary>
    public bool isSpawn;
    private DragItemData mData;

    public UIDragItem()
    {
    }

    public Transform transform
    {
        get { return gameObject; }
    }

    public void CreatDragItem(DragItemData data)
    {
        mData = data;
        Spawn();
    }

    private void Spawn()
    {
        GameObject clone = GameObjectTool.Instantiate(mData.root);
        // The clone's name is the index as text, so index 3 gives "3".
        clone.name = mData.index.ToString();
        // False keeps local values, so the position and scale below are relative to the parent.
        clone.transform.SetParent(mData.parent, false);
        clone.transform.localPosition = mData.position;
        clone.transform.localScale = mData.scale;
        // The clone is activated even when its template is inactive.
        clone.SetActive(true);
        root = clone;
        gameObject = clone.transform;
        isSpawn = true;
        // Runs after root and gameObject are set, so an override can use transform.
        Init();
    }

    /// <summary>Shows the item again when its list is shown again, cloning it anew if it was destroyed.</summary>
    public void GetShowItem()
    {
        // A destroyed Unity object compares equal to null, so an item destroyed together with its
        // list is cloned again.
        if (!isSpawn || root == null)
        {
            Spawn();
            return;
        }
        root.SetActive(true);
    }

    public virtual void Init()
    {
    }

    public virtual void OnDestroy()
    {
        // Only a clone this item made is destroyed, so calling this twice is harmless.
        if (isSpawn)
        {
            GameObjectTool.Destroy(root);
            isSpawn = false;
        }
    }
}

/// <summary>View paths named by the screens.</summary>
public static class UIInfo
{
    public static string SignUI = "force/ui/signinui/signinui";
}

// the level select names this namespace in its using lines; a namespace exists only through a type
namespace SystemFramework
{
    internal static class SystemFrameworkNamespace
    {
    }
}
