/*
 * A lazily created singleton controller that opens the diamond mall view as a pop window, ten
 * depth steps above the windows already open; InitUi does nothing while its view is open.
 */
using UnityEngine;

/// <summary>The diamond mall (UIDiamondshop).</summary>
public class DiamondShopController : IController
{
    static DiamondShopController _self = null;

    public static DiamondShopController getInstance()
    {
        if (_self == null)
        {
            _self = new DiamondShopController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/diamondshopui/diamondshopui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIDiamondshop());
    }
}
