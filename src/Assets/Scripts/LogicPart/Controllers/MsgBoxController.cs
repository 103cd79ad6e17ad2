using UnityEngine;

/// <summary>
/// The message box (UIMsgBox): a text with OK and cancel, each calling back the caller's delegate, and a title
/// shown only when asked for (a shop's "buy ..."); IsShowCB opens the game menu instead of the box.
/// </summary>
public class MsgBoxController : IController
{
    static MsgBoxController _self = null;
    public bool IsShowCB;
    private string mContent;
    private string mShopsData;
    private bool mIsShow;
    private VoidDelegate mOk;
    private VoidDelegate mCancel;

    public static MsgBoxController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgBoxController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/msgboxui/msgboxui";
    }

    /// <summary>The text, what OK and cancel call, and whether the title shows (SetShopsData sets it after).</summary>
    public void SetContent(string content, VoidDelegate ok, VoidDelegate cancel, bool isShow)
    {
        mContent = content;
        mOk = ok;
        mCancel = cancel;
        mIsShow = isShow;
    }

    public string GetContent()
    {
        return mContent;
    }

    public void SetShopsData(string shopsData, bool isShow)
    {
        mShopsData = shopsData;
        mIsShow = isShow;
    }

    public string GetShopsData()
    {
        return mShopsData;
    }

    public bool GetIsshow()
    {
        return mIsShow;
    }

    /// <summary>OK was tapped: calls back once; the box's delegates are done with.</summary>
    public void ClickOK()
    {
        CallBack(mOk);
    }

    public void ClickClose()
    {
        CallBack(mCancel);
    }

    private void CallBack(VoidDelegate callBack)
    {
        mOk = null;
        mCancel = null;
        if (callBack != null)
        {
            callBack();
        }
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIMsgBox());
    }
}
