/*
 * Types a story string onto a label one character at a time, then calls a completion callback
 * once.
 */
using UnityEngine;

public class StoryMono :IMonoBase
{
	private UILabel mLabel;
	private string mText;
	private VoidDelegate mCallBack;
	private int mIndex;
	private bool mExcute;
	public StoryMono()
	{
	}

	public void SetData(UILabel label, string txt, VoidDelegate callback)
	{
		mLabel = label;
		mText = txt;
		mCallBack = callback;
		mExcute = true;
	}

	public void Reset()
	{
		time = 0;
		mIndex = 0;
		mExcute = true;
	}

	public void ShowComplete()
	{
		mIndex = 0;
		time = 0;
		mLabel.text = mText;
		mExcute = false;
	}

	public override void Update()
	{
		base.Update();
		if (!mExcute)
		{
			return;
		}
		// Each tick past 0.06 adds one character: for "abc" the ticks show a, ab, abc, and the
		// fourth tick fires the callback and clears it.
		if (time > 0.06f)
		{
			time = 0;
			mIndex ++;
			if (mIndex <= mText.Length)
			{
				mLabel.text = mText.Substring(0, mIndex);
			}
			else
			{
				if (mCallBack != null)
				{
					mCallBack();
					mCallBack = null;
				}
			}
		}
	}
}
