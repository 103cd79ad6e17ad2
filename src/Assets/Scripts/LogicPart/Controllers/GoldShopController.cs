using UnityEngine;

/// <summary>The coin shop; its screen is not in this assembly, so its view opens as a plain window.</summary>
public class GoldShopController : IController
{
    static GoldShopController _self = null;

    public static GoldShopController getInstance()
    {
        if (_self == null)
        {
            _self = new GoldShopController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/goldshopui/goldshopui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIBase());
    }
}
