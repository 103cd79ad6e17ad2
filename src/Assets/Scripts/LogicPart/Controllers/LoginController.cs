/*
 * Keeps one lazily created controller that builds the login window once from the loginui path.
 * UILogin wires the start node, whose tap sets up the services and then loads the Main scene.
 */
using UnityEngine;

/// <summary>The login screen: its start button enters the game.</summary>
public class LoginController : IController
{
    static LoginController _self = null;

    public static LoginController getInstance()
    {
        if (_self == null)
        {
            _self = new LoginController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/loginui/loginui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UILogin());
    }
}

public class UILogin : UIBase
{
    public override void OnInit()
    {
        base.OnInit();
        UIEventListener.Get(transform.FindChild("content/start").gameObject).onClick = OnClickStart;
    }

    void OnClickStart(GameObject go)
    {
        // The services are set up first, so they exist before the Main scene starts loading.
        ServiceManager.InitService();
        SwitchLevel.LoadLevel("Main");
    }
}
