/*
 * Keeps one lazily created controller for the notice window, marked as a popup by GetPop. It
 * builds a UINotice only while GetUIInited is false.
 */
using UnityEngine;

/// <summary>The notice (UINotice) shown on entering the main city.</summary>
public class NoticeController : IController
{
    static NoticeController _self = null;

    public static NoticeController getInstance()
    {
        if (_self == null)
        {
            _self = new NoticeController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/noticeui/noticeui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UINotice());
    }
}
