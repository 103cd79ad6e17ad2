using UnityEngine;

/// <summary>The daily sign-in (UISignin); the rows hand each reward they grant to the open window's effects.</summary>
public class SigninController : IController
{
    private UISignin mUI;
    static SigninController _self = null;

    public static SigninController getInstance()
    {
        if (_self == null)
        {
            _self = new SigninController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return UIInfo.SignUI;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        // the rows grant today's rewards while the window builds them, so it is known before it opens
        mUI = new UISignin();
        base.InitUI(mUI);
    }

    public void ShowSignEffect(AsynTexture texture, string name)
    {
        mUI.ShowEffect(texture, name);
    }
}
