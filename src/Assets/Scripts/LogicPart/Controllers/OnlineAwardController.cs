using UnityEngine;

/// <summary>
/// The main city's online chest: it counts down while the game runs (seconds, calling back each second); at 0 it
/// holds AwardNum rewards, taken one a tap, and the last one taken starts it again (ResetTimeAndReward).
/// </summary>
public class OnlineAwardController
{
    private const int OnlineTime = 300;
    private const int AwardMax = 3;

    public int AwardNum = AwardMax;
    private int mTime = OnlineTime;
    private VoidDelegate mTimerCallBack;
    static OnlineAwardController _self = null;

    public static OnlineAwardController getInstance()
    {
        if (_self == null)
        {
            _self = new OnlineAwardController();
            CSharpEnumerator.Instance.YieldReturn(1f, _self.Timer);
        }
        return _self;
    }

    public int GetTime()
    {
        return mTime;
    }

    public void SetTimerCallBack(VoidDelegate callback)
    {
        mTimerCallBack = callback;
    }

    public void ResetTimeAndReward()
    {
        mTime = OnlineTime;
        AwardNum = AwardMax;
    }

    private void Timer()
    {
        if (mTime > 0)
        {
            mTime -= 1;
        }
        if (mTimerCallBack != null)
        {
            mTimerCallBack();
        }
        CSharpEnumerator.Instance.YieldReturn(1f, Timer);
    }
}
