/*
 * A lazily created singleton that shows short text hints once Init has given it the prefab and
 * SetRoot its parent. Hint, ShopHint and BigHint each pass a child node name to Show. Show clones
 * the prefab, leaves only that child active, writes the text to its Label and has CSharpEnumerator
 * destroy the clone later. DelayHint schedules a plain Hint the same way.
 */
using UnityEngine;

/// <summary>
/// The floating hints: a copy of the hint view (force/ui/msgboxui/hintui) under the UI root, showing the node of
/// its kind (hint, shophint, bighint) with the text, gone after two seconds.
/// </summary>
public class MsgHintController
{
    private const float ShowTime = 2f;
    private static MsgHintController _self = null;
    private Object mPrefab;
    private Transform mRoot;

    public static MsgHintController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgHintController();
        }
        return _self;
    }

    public bool Inited
    {
        get { return mPrefab != null; }
    }

    public void Init(Object hintPrefab)
    {
        mPrefab = hintPrefab;
    }

    public void SetRoot(Transform root)
    {
        mRoot = root;
    }

    public void Hint(string text)
    {
        Show("hint", text);
    }

    public void ShopHint(string text)
    {
        Show("shophint", text);
    }

    public void BigHint(string text)
    {
        Show("bighint", text);
    }

    public void DelayHint(string text, float delay)
    {
        CSharpEnumerator.Instance.YieldReturn(delay, () => Hint(text));
    }

    private void Show(string kind, string text)
    {
        Debug.Log("[" + kind + "] " + text);
        // Without a prefab or a root only the log line is written; Inited checks the prefab alone.
        if (mPrefab == null || mRoot == null)
        {
            return;
        }
        GameObject go = GameObjectTool.Instantiate(mPrefab);
        go.name = "hintui";
        go.transform.SetParent(mRoot, false);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform child = go.transform.GetChild(i);
            child.gameObject.SetActive(child.name == kind);
        }
        go.transform.FindChild(kind + "/Label").GetComponent<UILabel>().text = text;
        // Each clone has its own timer in scaled time, so a hint stays up while Time.timeScale is
        // 0.
        CSharpEnumerator.Instance.YieldReturn(ShowTime, () => GameObjectTool.Destroy(go));
    }
}
