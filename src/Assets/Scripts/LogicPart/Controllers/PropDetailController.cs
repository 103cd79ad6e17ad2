using UnityEngine;

/// <summary>The reward popup (UIPropDetail): type 1 item id, 2 coins, 3 diamonds, 4 partner occ id.</summary>
public class PropDetailController : DetailController
{
    static PropDetailController _self = null;

    public static PropDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new PropDetailController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/detailui/itemdetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIPropDetail());
    }
}
