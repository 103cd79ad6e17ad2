/*
 * Shows the suit gift bags as a looping horizontal carousel. Init clones the hidden case template
 * once per configured gift id into uigrid1, 500 units apart and keyed by index. The left and right
 * buttons tween the grid by 500 and move the gift on the far side, so the row wraps. mBtnPos
 * tracks the gift at the view origin, whose effects are lit and which the shop button buys, and
 * the controller countdown reaching 0 scrolls right by itself. A matching pay callback grants that
 * gift's rewards and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public  class UISuitgiftbag:UIBase
{
	private UIScrollView mScrollerView;
	private Transform mGrid1,mGrid2;
	private GameObject mSuitgiftbagli;
	private GameObject mCloseBtn;
	private GameObject mLBtn;
	private GameObject mRBtn;
	/// <summary>
	/// Gift views by slot index 0 to count-1, matching the child names in uigrid1.
	/// </summary>
	Dictionary<int,SuitgiftBag> mGifts;
	/// <summary>
	/// One past the centered gift's index, wrapping to 0; the buttons derive which gift to move
	/// from it.
	/// </summary>
	int centerID = 1;
	/// <summary>
	/// Target local x of uigrid1, changed by 500 per press.
	/// </summary>
	int mXPos;
	SuitgiftMono mSuitGiftMono;
	private GameObject mShopBtn;
	/// <summary>
	/// Index of the gift at the view origin; it selects the lit effects and the gift bought.
	/// </summary>
	private int mBtnPos;
	private string mStr;
	private string[] mArrs;
	private CarbonReward mData;
	private bool isLeft;
	private bool isRight;

	public UISuitgiftbag() : base()
	{
	}
	public override void OnInit()
	{
		base.OnInit();
		Init();
	}

	void Init()
	{
		mScrollerView = transform.FindChild("content/CC/content/scrollview").GetComponent<UIScrollView>();
        base.SetSortOrder(mScrollerView.panel);
		mGrid1 = mScrollerView.transform.FindChild("uigrid1");
		mGrid2 = mScrollerView.transform.FindChild("uigrid2");
		mSuitgiftbagli = mScrollerView.transform.FindChild("case").gameObject;
		mCloseBtn = transform.FindChild("content/CC/content/bg/btn/closebtn").gameObject;
		mLBtn = transform.FindChild("content/CC/content/btn/Lbtn").gameObject;
		mRBtn = transform.FindChild("content/CC/content/btn/Rbtn").gameObject;
		mShopBtn = transform.FindChild("content/CC/content/btn/btn").gameObject;
		mGifts = new Dictionary<int,SuitgiftBag>();
		mBtnPos = 0;
		// CreateSuit must fill mGifts before ShowEffect, which lights gift 0.
		StartTime();
		InitMono();
		CreateSuit();
		ShowEffect();
		RisEventListener();
	}

	public void InitMono()
	{
		mSuitGiftMono = new SuitgiftMono();
		mSuitGiftMono.ClassName = "SuitgiftMono";
		SceneScriptManager.Reg(mSuitGiftMono);
	}

	void ShowEffect()
	{
		foreach (int key in mGifts.Keys)
		{
			if (key == mBtnPos)
			{
				mGifts[key].ShowEffect();
			}
			else
			{
				mGifts[key].HideEffect();
			}
		}
	}

	/// <summary>
	/// Lights the three effect nodes of child 0 and turns them off on every other child; SetEffect1
	/// and SetEffect2 do the same for children 1 and 2.
	/// </summary>
	void SetEffect0()
	{
		for (int i = 0; i < mGifts.Count; i++)
		{
			if (i != 0)
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString()+"/effect").gameObject.SetActive(false);
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString()+"/effect").gameObject.SetActive(true);
				}
			}
		}
	}
	void SetEffect1()
	{
		for (int i = 0; i < mGifts.Count; i++)
		{
			if (i != 1)
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString() + "/effect").gameObject.SetActive(false);
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString() + "/effect").gameObject.SetActive(true);
				}
			}
		}
	}
	void SetEffect2()
	{
		for (int i = 0; i < mGifts.Count; i++)
		{
			if (i != 2)
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString() + "/effect").gameObject.SetActive(false);
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					mGrid1.transform.FindChild(i.ToString() + "/" + j.ToString() + "/effect").gameObject.SetActive(true);
				}
			}
		}
	}

	void StartTime()
	{
		SuitgiftbagController.getInstance().SetTimerCallBack(UpdataTime);
	}

	/// <summary>
	/// Controller countdown callback: at 0 it rotates one gift right and restarts from 300, giving
	/// an automatic carousel.
	/// </summary>
	void UpdataTime()
	{
		int time = SuitgiftbagController.getInstance().GetTime();
		if (time == 0)
		{
			RightBtn(null);
			SuitgiftbagController.getInstance().ResetTime();
		}
	}

	private void RisEventListener()
	{
		UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
		UIEventListener.Get(mLBtn.gameObject).onClick = LeftBtn;
		UIEventListener.Get(mRBtn.gameObject).onClick = RightBtn;
		UIEventListener.Get(mShopBtn.gameObject).onClick = ShopBtn;
		// Pay results arrive as a global event, which RemoveListener removes again.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack",OnPayCallBack);
	}

	private void RemoveListener()
	{
		UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
		UIEventListener.Get(mLBtn.gameObject).onClick = null;
		UIEventListener.Get(mRBtn.gameObject).onClick = null;
		UIEventListener.Get(mShopBtn.gameObject).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack",OnPayCallBack);
	}

	void CreateSuit()
	{
		List<int> SuitIds = ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId();
		for (int i = 0; i < SuitIds.Count; i++)
		{
			GameObject caseGo = GameObjectTool.Instantiate(mSuitgiftbagli);
			caseGo.SetActive(true);
			caseGo.name = "" + i;
			// Gift i starts at x = i * 500, so three gifts sit at 0, 500 and 1000.
			Vector3 pos = new Vector3(i * 500, 0, 0);
			caseGo.transform.parent = mGrid1;
			caseGo.transform.localPosition = pos;
			caseGo.transform.localScale = Vector3.one;
			SuitgiftBag mSuitgiftbag = SuitgiftBag.CreateSuitgiftBag(SuitIds[i], caseGo);
			mGifts.Add(i, mSuitgiftbag);
		}
		CheckLeftRightBtn();
	}

	void CheckLeftRightBtn()
	{
		// A single gift hides both arrows, as there is nothing to rotate to.
		if (mGifts.Count == 1)
		{
			mLBtn.gameObject.SetActive(false);
			mRBtn.gameObject.SetActive(false);
		}
	}

	void LeftBtn(GameObject go)
	{
		if (transform != null)
		{
			isLeft = true;
			if (isRight)
			{
				isRight = false;
			}
			SuitgiftbagController.getInstance().ResetTime();
			mXPos += 500;
			iTween.MoveTo(mGrid1.gameObject, iTween.Hash("x", mXPos, "time", 1, "islocal", true));
			// id1 is the centered gift (centerID - 1, wrapping) and id2 the one before it,
			// wrapping to the last. With three gifts from the start, id1 is 0 and id2 is 2; gift 2
			// moves to -500 while the grid goes to 500, so gift 2 is centered and centerID becomes
			// 0.
			int id1 = centerID - 1;
			if (id1 < 0)
			{
				//当看到第一个礼包时
				id1 = mGifts.Count - 1;
			}
			int id2 = id1 - 1;
			if (id2 < 0)
			{
				//当看到第一个礼包时
				id2 = mGifts.Count - 1;
			}
			Debug.Log("LeftBtn:"+id2+"="+id1+ "-500;centerID="+centerID+"");
			mGifts[id2].root.transform.localPosition = mGifts[id1].root.transform.localPosition - new Vector3(500, 0, 0);
			if (id2 == 0)
			{
				mBtnPos = 0;
				SetEffect0();
			}
			else if (id2 == 1)
			{
				mBtnPos = 1;
				SetEffect1();
			}
			else if (id2 == 2)
			{
				mBtnPos = 2;
				SetEffect2();
			}
			centerID = id1;
		}
	}

	void RightBtn(GameObject go)
	{
		if (transform != null)
		{
			isRight = true;
			if (isLeft)
			{
				isLeft = false;
			}
			SuitgiftbagController.getInstance().ResetTime();
			mXPos -= 500;
			iTween.MoveTo(mGrid1.gameObject, iTween.Hash("x", mXPos, "time", 1, "islocal", true));
			// id1 is the centered gift and id2 the next one, wrapping to 0; id2 is placed 500 to
			// the right of id1. With three gifts from the start, one press moves the grid to -500,
			// places gift 1 at 500 and leaves centerID at 2; the third press places gift 0 at 1500
			// beside gift 2.
			int id1 = centerID - 1;
			if (id1 < 0)
			{
				id1 = mGifts.Count - 1;
			}
			int id2 = centerID;
			if (id2 > mGifts.Count - 1)
			{
				id2 = 0;
			}
			Debug.Log("RightBtn:" + id2 + "=" + id1 + "+500;centerID=" + centerID + "");
			mGifts[id2].root.transform.localPosition = mGifts[id1].root.transform.localPosition + new Vector3(500, 0, 0);
			if (id2 == 0)
			{
				mBtnPos = 0;
				SetEffect0();
			}
			else if (id2 == 1)
			{
				mBtnPos = 1;
				SetEffect1();
			}
			else if (id2 == 2)
			{
				mBtnPos = 2;
				SetEffect2();
			}

			// centerID stays one past the newly centered gift, wrapping to 0.
			centerID = id2 + 1;
			if (centerID > mGifts.Count - 1)
			{
				centerID = 0;
			}
		}
	}

	void OnPayCallBack(object obj)
	{
		// The event payload is a product id string; only ids that IAPPropID matches to Suit_Charge
		// grant the gift.
		string id = (string)obj;
        Debug.Log("get pay : " + id);
		if (IAPPropID.IDContrains("Suit_Charge", id))
		{
			Confirm();
			CloseBtn(null);
			IClientEventManager.ClientDispatcher.DispatchEvent("Event_UserUserBuyGift", null);
			IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChangeBtnText", null);
		}
	}

	void ShopBtn(GameObject go)
	{
		DXIGame.Pay("Suit_Charge");
	}

	void Confirm()
	{
		// The centered gift's data is its charge config id, which is also recorded with
		// SetAstrictshop.
		int sendGiftId = mGifts[mBtnPos].data;
		GetGiftData(sendGiftId);
		ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(sendGiftId + "");
	}

	private void GetGiftData(int giftid)
	{
		// The charge items string holds entries split by ';', each with type, id and count split
		// by ','. Each reward is added by type and announced by a hint delayed 0.4 seconds per
		// entry, so the third entry's hint shows after 0.8 seconds.
		ChargeData data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(giftid);
		List<CarbonReward> gifts = new List<CarbonReward>();
		mStr = data.items;
		mArrs = mStr.Split(new char[] { ';' });
		foreach (var subStr in mArrs)
		{
			CarbonReward reward = new CarbonReward();
			string[] subArrs = subStr.Split(new char[] { ',' });
			reward.type = int.Parse(subArrs[0]);
			reward.id = int.Parse(subArrs[1]);
			reward.num = int.Parse(subArrs[2]);
			gifts.Add(reward);
		}
		string name = string.Empty;
		for (int i = 0; i < mArrs.Length; i++)
		{
			mData = gifts[i];
			if (mData.type == (int)EResourceType.rtCoin)
			{
				ServiceManager.AddCoin(mData.num);
				name = string.Format(TextItemManager.getInstance().GetText("coin_formation"), mData.num);
			}
			else if (mData.type == (int)EResourceType.rtGold)
			{
				ServiceManager.AddGold(mData.num);
				name = string.Format(TextItemManager.getInstance().GetText("gold_formation"), mData.num);
			}
			else if (mData.type == (int)EResourceType.rtItem)
			{
				ServiceManager.AddItem(mData.id, mData.num);
				ItemsData itemData= ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
				name = itemData.name;
            }
			else if (mData.type == (int)EResourceType.rtFighter)
			{
				ServiceManager.AddNPC(mData.id);
                HeroData heroData= ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
				name = heroData.name;

            }
			string desc = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
			desc = string.Format(desc, name);
			MsgHintController.getInstance().DelayHint(desc, 0.4f * i);
		 }
    }

    void CloseBtn(GameObject go)
	{
		UIManager.CloseUI("force/ui/suitgiftbagui/suitgiftbagui");
	}

	/// <summary>
	/// Unhooks the listeners and the mono, then lets each gift view clean up before the dictionary
	/// is dropped.
	/// </summary>
	public override void Destroy()
	{
		RemoveListener();
		if (mSuitGiftMono != null)
		{
			SceneScriptManager.UnReg(mSuitGiftMono);
			mSuitGiftMono = null;
		}
		foreach (SuitgiftBag mSuitgift in mGifts.Values)
		{
			mSuitgift.OnDestroy();
		}	
		mGifts.Clear();
		mGifts = null;
		base.Destroy();
	}
}
