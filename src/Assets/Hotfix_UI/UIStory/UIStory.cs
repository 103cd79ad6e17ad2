/*
 * Plays a story dialogue. The story id comes from StoryController and its entries from config; 0.8
 * seconds after init the content panel shows the first entry's name, icon and typed text. A Next
 * click first completes the typing and a second click advances. Past the last entry the panel
 * hides, the top and bottom tweens reverse, and the UI closes 0.8 seconds later. One StoryMono is
 * created lazily, registered with SceneScriptManager, reused for every entry and unregistered on
 * close or Destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStory:UIBase
{
	private GameObject mTop;
	private GameObject mBottom;
	private GameObject mContent;
	private UILabel mText;
	private UILabel mName;
	private AsynTexture mTexture;
	private GameObject mNext;
	private int mId;
	private int mIndex;
	private List<StoryData> mStoryList;
	private StoryMono mStoryMono;

	/// <summary>
	/// Set by the typing callback or by a skip click; decides whether Next completes the text or
	/// advances.
	/// </summary>
	private bool mAllShowed;
	public UIStory()
	{
	}

	public override void OnInit()
	{
		base.OnInit();
		Init();
	}

	void Init()
	{
		mTop = transform.FindChild("content/CT/top").gameObject;
		mBottom = transform.FindChild("content/CB/bottom").gameObject;
		mContent = transform.FindChild("content/CB/content").gameObject;
		mText = transform.FindChild("content/CB/content/Label").GetComponent<UILabel>();
		mName = transform.FindChild("content/CB/content/Name").GetComponent<UILabel>();
		mTexture = transform.FindChild("content/CB/content/Texture").GetComponent<AsynTexture>();
		mNext = transform.FindChild("content/CB/content/Next").gameObject;
		mId = StoryController.getInstance().GetStoryId();
		mStoryList = ConfigManager.Instance.StoryConfigClass.GetStory(mId);
        CSharpEnumerator.Instance.YieldReturn(0.8f, DelayShowContent);
		RisEventListener();
	}
    void DelayShowContent()
    {
        if (mContent != null)
        {
            mContent.SetActive(true);
            ShowText();
        }
    }
	void ShowText()
	{
		mAllShowed = false;
		// An mIndex past the end, including an empty list, starts the closing sequence instead of
		// indexing.
		if (mStoryList.Count <= mIndex)
		{
			mContent.SetActive(false);
			mTop.GetComponent<TweenPosition>().PlayReverse();
			mBottom.GetComponent<TweenPosition>().PlayReverse();
            CSharpEnumerator.Instance.YieldReturn(0.8f, DelayClose);
		}
		else
		{
			if (mStoryMono == null)
			{
				mStoryMono = new StoryMono();
				mStoryMono.ClassName = "StoryMono";
				SceneScriptManager.Reg(mStoryMono);
			}
			else
			{
				// Reset zeroes the index before SetData, so each entry types from its first
				// character.
				mStoryMono.Reset();
			}
			mName.text = mStoryList[mIndex].name;
			mStoryMono.SetData(mText, mStoryList[mIndex].text, AllShowCallBack);
			mTexture.ClearData();
			mTexture.SetData(mStoryList[mIndex].icon, Vector3.one);
		}
	}

    void DelayClose()
    {
        if (mContent != null)
        {
            mContent.SetActive(true);
            SceneScriptManager.UnReg(mStoryMono);
			UIManager.CloseUI("force/ui/storyui/storyui");
        }
    }
	void AllShowCallBack()
	{
		mAllShowed = true;
	}

	private void RisEventListener()
	{
		UIEventListener.Get(mNext).onClick = OnClickNext;
	}

	private void RemoveListener()
	{
		UIEventListener.Get(mNext).onClick = null;
	}

	void OnClickNext(GameObject go)
	{
		if (!mAllShowed)
		{
			mStoryMono.ShowComplete();
			mAllShowed = true;
		}
		else
		{
			mIndex ++;
			ShowText();
		}
	}

	public override void Destroy()
	{
		base.Destroy();
		RemoveListener();
		SceneScriptManager.UnReg(mStoryMono);
		mStoryMono = null;
	}

}
