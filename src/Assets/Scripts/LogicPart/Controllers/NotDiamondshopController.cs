using UnityEngine;

/// <summary>The top-up offer of the full version (type 1 diamonds, 2 coins); its screen is not in this assembly, so its view opens as a plain window.</summary>
public class NotDiamondshopController : IController
{
    private int mType;
    static NotDiamondshopController _self = null;

    public static NotDiamondshopController getInstance()
    {
        if (_self == null)
        {
            _self = new NotDiamondshopController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/notdiamondshopui/notdiamondshopui";
    }

    public void SetType(int type)
    {
        mType = type;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIBase());
    }
}
