/// <summary>The label fight's settle screen (UISettleLabel): rounds passed, time, coins and points, and the heroes' upgrades.</summary>
public class SettleLabelController : SettleController<SettleLabelController, SettleLabelData>
{
    public override string GetUIPath()
    {
        return "force/ui/fightherosui/settlelabelui";
    }

    public void InitUI()
    {
        // As with the fight screen, a second call while the window is inited builds nothing.
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UISettleLabel());
    }
}

/// <summary>A label fight's result: won (1) or lost, rounds passed, seconds used, coins won, points before and won.</summary>
public class SettleLabelData
{
    public int isWin;
    public int Round;
    public int UseTime;
    public int Gold;
    public int OldPoint;
    public int Point;
}
