using UnityEngine;

/// <summary>The holiday gift window (UIholidaygifts): the gift it shows, and what to do when it closes or is paid.</summary>
public class HolidaygiftsController : IController
{
    static HolidaygiftsController _self = null;

    public static HolidaygiftsController getInstance()
    {
        if (_self == null)
        {
            _self = new HolidaygiftsController();
        }
        return _self;
    }

    // the gift shown: the notice's gift 1025 unless a caller sets another (the notice's box reward opens it unset)
    public int Id { get; set; } = 1025;

    // opened from a fight's baby trial: closing ends the pause
    public bool BabyTry { get; set; }

    // called once when the window closes
    public VoidDelegate Close { get; set; }

    // called once when the gift is paid
    public VoidDelegate Pay { get; set; }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/holidaygiftsui/holidayGiftsui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIholidaygifts());
    }
}
