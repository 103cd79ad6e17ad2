/*
 * Singleton controller for the suit gift bag popup. It supplies the UI path and layout values,
 * creates UISuitgiftbag once, and keeps a countdown that the open UI watches through a callback.
 */
using UnityEngine;

public class SuitgiftbagController:IController
{
	private VoidDelegate mTimerCallBack;
	int mTime = 300;
	public SuitgiftbagController() : base()
	{
	}
	static SuitgiftbagController _self = null;
	
	public static SuitgiftbagController getInstance()
	{
		if (_self == null)
		{
			_self = new SuitgiftbagController();
		}
		return _self;
	}

	public override int GetAnchor() {
        return 4;
	}

	public override bool GetPop() {
        return true;
	}

	public override int GetPopEffect() {
    return 1;
    }

	public override Vector3 GetOffset() {
        return Vector3.zero;
	}

	public override string GetUIPath() {
		return "force/ui/suitgiftbagui/suitgiftbagui";
    }

	public void InitUI()
	{
		if (GetUIInited)
		{
			return;
		}
		base.InitUI(new UISuitgiftbag());
	}

	public void SetTimerCallBack(VoidDelegate callback)
	{
		mTimerCallBack = callback;
	}

	public int GetTime()
	{
		return mTime;
	}

	public void ResetTime()
	{
		mTime = 300;
	}

	public void ResetTimeTitle()
	{
		mTime = 800;
	}

	/// <summary>
	/// Each call decrements; the callback fires while the result is 0 or more, so from 1 it fires
	/// at 0, and the next call clamps at 0 without firing.
	/// </summary>
	public void Timer()
	{
		mTime -= 1;
		if (mTime>=0)
		{
			if (mTimerCallBack!=null)
			{
				mTimerCallBack();
			}
		}
		else
		{
			mTime = 0;
		}
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
	}
}
