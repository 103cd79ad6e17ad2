using UnityEngine;

/// <summary>
/// The level map (UICarbon), opened from the main city's fight button and on coming back from a stage; while it is
/// open a CarbonMono calls its OnUpdate every frame (the chapters' cross-fade).
/// </summary>
public class CarbonController : IController
{
    private CarbonMono mCarbonMono;
    static CarbonController _self = null;

    public static CarbonController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/gamelevelui/gamelevelsui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UICarbon ui = new UICarbon();
        base.InitUI(ui);
        mCarbonMono = new CarbonMono(ui);
        mCarbonMono.ClassName = "CarbonMono";
        SceneScriptManager.Reg(mCarbonMono);
    }

    public override void DestroyUI()
    {
        SceneScriptManager.UnReg(mCarbonMono);
        mCarbonMono = null;
        base.DestroyUI();
    }
}

public class CarbonMono : IMonoBase
{
    private UICarbon mCarbon;

    public CarbonMono(UICarbon carbon)
    {
        mCarbon = carbon;
    }

    public override void Update()
    {
        base.Update();
        mCarbon.OnUpdate();
    }

    public override void OnDestroy()
    {
        mCarbon = null;
    }
}
