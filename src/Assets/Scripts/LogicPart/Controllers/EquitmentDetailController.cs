using UnityEngine;

/// <summary>The equipment popup; its screen is not in this assembly, so its view opens as a plain window.</summary>
public class EquitmentDetailController : DetailController
{
    static EquitmentDetailController _self = null;

    public static EquitmentDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new EquitmentDetailController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/detailui/equipdetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UITop());
    }
}
