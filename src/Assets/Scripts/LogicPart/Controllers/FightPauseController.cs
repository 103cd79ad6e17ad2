using UnityEngine;

/// <summary>The fight's pause (UIPause), opened by the HUD's pause button: the fight stands still until continue or quit.</summary>
public class FightPauseController : IController
{
    static FightPauseController _self = null;

    public static FightPauseController getInstance()
    {
        if (_self == null)
        {
            _self = new FightPauseController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/pauseui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        Time.timeScale = 0;
        IHelp.SetGamePause(true);
        base.InitUI(new UIPause());
    }
}
