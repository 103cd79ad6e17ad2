using UnityEngine;

/// <summary>
/// A fight's settle screen: one instance (getInstance) that holds the fight's result for its window, and remembers
/// which formation hero's upgrade was tapped last (the max-level purchase is for that hero).
/// </summary>
public class SettleController<T, D> : IController where T : SettleController<T, D>, new()
{
    /// <summary>
    /// Holds the last result set until the next SetFightData, and default(D) before the first one.
    /// </summary>
    private D mData;
    private int mFightNpcNum;
    static T _self = null;

    /// <summary>
    /// One instance for each subclass: a static field of a generic class is separate per closed
    /// type, so SettleFightController and SettleLabelController never share _self.
    /// </summary>
    public static T getInstance()
    {
        if (_self == null)
        {
            _self = new T();
        }
        return _self;
    }

    public void SetFightData(D data)
    {
        mData = data;
    }

    public D GetFightData()
    {
        return mData;
    }

    /// <summary>The place in the formation of the hero whose upgrade was tapped.</summary>
    public void SetFightNpcNum(int num)
    {
        mFightNpcNum = num;
    }

    public int GetFightNpcNum()
    {
        return mFightNpcNum;
    }
}

/// <summary>A section fight's settle screen (UISettle): won or lost, time, coins and stars, and the heroes' upgrades.</summary>
public class SettleFightController : SettleController<SettleFightController, SettleFightData>
{
    public override string GetUIPath()
    {
        return "force/ui/fightherosui/settleui";
    }

    public void InitUI()
    {
        // A call while the window is inited does nothing, so the window is not built twice.
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UISettle());
    }
}

/// <summary>A section fight's result: won (1) or lost, the seconds used, the coins won and the stars kept.</summary>
public class SettleFightData
{
    public int isWin;
    public int UseTime;
    public int Gold;
    public int Star;
}
