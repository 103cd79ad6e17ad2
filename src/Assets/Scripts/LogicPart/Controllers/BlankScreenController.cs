using UnityEngine;

/// <summary>
/// A screen that the game opens but whose window is not in this assembly: one instance (getInstance) whose view,
/// the path it is made with, opens as a plain window whose top/close closes it.
/// </summary>
public class BlankScreenController<T> : IController where T : BlankScreenController<T>, new()
{
    /// <summary>
    /// Static fields are kept per constructed type, so each T has its own instance.
    /// </summary>
    static T _self = null;
    private string mPath;

    public static T getInstance()
    {
        if (_self == null)
        {
            // T needs a public parameterless constructor, which passes its path to the protected
            // one.
            _self = new T();
        }
        return _self;
    }

    protected BlankScreenController(string path)
    {
        mPath = path;
    }

    public override string GetUIPath()
    {
        return mPath;
    }

    /// <summary>Opens the window; null when it is already open.</summary>
    protected UIBase OpenBlank()
    {
        if (GetUIInited)
        {
            return null;
        }
        // A new UITop is made on each open, so the top/close button closes it.
        UIBase ui = new UITop();
        base.InitUI(ui);
        return ui;
    }
}
