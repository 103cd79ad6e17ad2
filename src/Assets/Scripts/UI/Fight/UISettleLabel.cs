/*
 * Runs the results screen shown after a fight. On init it finds its widgets and hides the effects,
 * rewards and buttons. It then reads the fight result from SettleLabelController and the main
 * role's formation, fills the labels and hero upgrade panels, and registers handlers. A
 * SettleLabelMono is registered with SceneScriptManager; its Update calls OnUpdate, which plays a
 * four-step reveal paced by the shared step, time and mFrame fields. Upgrade buttons either spend
 * coin and gold, or start a "Hero_Max" purchase whose result returns through "Event_PayCallBack",
 * and Destroy undoes the registrations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISettleLabel : UITop
{
	private SettleLabelData data;
	private GameObject mPanel;
	private UILabel mTimeLabel;
	private UILabel mRoundLabel;
	private UILabel mCoinLabel;
	private GameObject mWinEffect;
	private GameObject mLostEffect;
	/// <summary>
	/// One panel per formation slot, in the same index order as mFormationNpcs, so panel i always
	/// describes hero i.
	/// </summary>
	public List<Transform> mUpGradePanel;

	private Transform mGetPoint;
	private Transform mGetCoins;
	private Transform mCount;
	private Transform mPoints;

	private GameObject mBtnAgain;
	private GameObject mBtnShop;
	private GameObject mBtnRank;

	private List<NpcObject> mFormationNpcs;
	private SettleLabelMono mLabMono ;
	/// <summary>
	/// Once set, neither the max-level hint nor the max-upgrade offer is chosen again, so a later
	/// click falls through to the normal coin and gold upgrade.
	/// </summary>
	private bool mIsMaxUpGradeShow;
	/// <summary>
	/// Seconds spent in the current step, reset to 0 on each step change.
	/// </summary>
	private float time = 0;
	/// <summary>
	/// Current reveal step, 1 to 4. At -1 no branch of SetDisPlayStep runs, so nothing is animated.
	/// </summary>
	private int step = -1;
	/// <summary>
	/// How long each step is held, in seconds, after its show action, keyed by step number.
	/// </summary>
	private Dictionary<int, float> mFrame;
	private bool mShowLabel = false;
	private bool mShowUpgrade = false;
	private bool mShowCoin = false;
	/// <summary>
	/// mCoin and mPoint are running counters that SetDisPlayStep raises a little each frame.
	/// </summary>
	private float mCoin = 0;
	private float mPoint = 0;
	private bool mShowPoint = false;
	private bool mShowBtn = false;
	

	public override void OnInit()
	{
		base.OnInit();

		InitUi();

	}

	private void InitUi()
	{
		mPanel = transform.FindChild("content/CC/panel").gameObject;
		mWinEffect = mPanel.transform.FindChild("effect1").gameObject;
		mLostEffect = mPanel.transform.FindChild("effect2").gameObject;
		mTimeLabel = mPanel.transform.FindChild("LabelTime").GetComponent<UILabel>();
		mRoundLabel = mPanel.transform.FindChild("LabelRound").GetComponent<UILabel>();
		mGetPoint = mPanel.transform.FindChild("points");
		mGetCoins = mPanel.transform.FindChild("coins");
		mCoinLabel = mGetCoins.transform.FindChild("LabelCoin").GetComponent<UILabel>();

		mUpGradePanel = new List<Transform>();
		mUpGradePanel.Add(transform.FindChild("content/CC/update1"));
		mUpGradePanel.Add(transform.FindChild("content/CC/update2"));
		mUpGradePanel.Add(transform.FindChild("content/CC/update3"));

		mBtnAgain = transform.FindChild("content/CC/btnagain").gameObject;
		mBtnShop = transform.FindChild("content/CC/btnshop").gameObject;
		mBtnRank = transform.FindChild("content/CC/btnrank").gameObject;

		mCount = transform.FindChild("content/CC/counts");
		mPoints = transform.FindChild("content/CC/mypoints");

		// The mono is registered here, but its delegate is only set in RisEventListener, so
		// OnUpdate cannot run before ShowData has built mFrame.
		mLabMono = new SettleLabelMono();
		mLabMono.ClassName = "mLabMono";
		SceneScriptManager.Reg(mLabMono);

		mWinEffect.SetActive(false);
		mLostEffect.SetActive(false);
		mGetPoint.gameObject.SetActive(false);
		mGetCoins.gameObject.SetActive(false);
		mBtnAgain.SetActive(false);
		mBtnShop.SetActive(false);
		mBtnRank.SetActive(false);

		// data is read by ShowData and SetDisPlayStep, so it must be set before either runs.
		data = SettleLabelController.getInstance().GetFightData();
		mFormationNpcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();

		ShowData();
		RisEventListener();
	}

	private void ShowData()
	{
		string _default = TextItemManager.getInstance().GetText("complete_time");
		string timeStr = IHelp.GetTimeFormal( data.UseTime );
		mTimeLabel.text = string.Format(_default, timeStr);

		_default = TextItemManager.getInstance().GetText("complete_round");
		mRoundLabel.text = string.Format( _default , data.Round);

		int fightCount = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
		UILabel count = mCount.FindChild("num").GetComponent<UILabel>();
		count.color = Color.white;
		count.text = fightCount.ToString();

		mPoints.FindChild("num").GetComponent<UILabel>().text = data.OldPoint.ToString();
		// mPoint starts from the old total, so step 4 counts up from what the player already had.
		mPoint = data.OldPoint;

		mFrame = new Dictionary<int, float>();

		// Setting step to 1 starts the reveal once the mono begins calling OnUpdate.
		step = 1;
		mFrame.Add( 1 , 0.8f);
		mFrame.Add( 2 , 0.7f);
		mFrame.Add( 3 , 1f);
		mFrame.Add( 4 , 0.5f);

		ShowHeroUpdateData();
	}

	private void ShowHeroUpdateData()
	{
		// A count of 1 shows the first panel and 2 shows the first two; any other count, including
		// zero, shows all three.
		if (mFormationNpcs.Count == 1)
		{
			mUpGradePanel[0].gameObject.SetActive(true);
			mUpGradePanel[1].gameObject.SetActive(false);
			mUpGradePanel[2].gameObject.SetActive(false);
		}
		else if (mFormationNpcs.Count == 2)
		{
			mUpGradePanel[0].gameObject.SetActive(true);
			mUpGradePanel[1].gameObject.SetActive(true);
			mUpGradePanel[2].gameObject.SetActive(false);
		}
		else
		{
			mUpGradePanel[0].gameObject.SetActive(true);
			mUpGradePanel[1].gameObject.SetActive(true);
			mUpGradePanel[2].gameObject.SetActive(true);
		}

		for (int i = 0; i < mFormationNpcs.Count; i++)
		{
			NpcObject npc = mFormationNpcs[i];
			HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId);
			int maxLevel = heroData.levelmax;
			// The level shown after the arrow is capped at the hero's maximum. For example, level
			// 9 with max 10 gives 10, and level 10 also gives 10.
			int nextLevel = Mathf.Min(maxLevel, 1 + npc.level);

			Transform child = mUpGradePanel[i];
			int level = npc.level;
			if (npc.level >= maxLevel)
			{
				child.FindChild("arrow").gameObject.SetActive(false);
				child.FindChild("label1").gameObject.SetActive(false);
				child.FindChild("gold").gameObject.SetActive(false);
				child.FindChild("labelcoin").gameObject.SetActive(false);
				child.FindChild("damond").gameObject.SetActive(false);
				child.FindChild("labelgold").gameObject.SetActive(false);
				child.FindChild("btnupdate").gameObject.SetActive(false);
				child.FindChild("bg 1").gameObject.SetActive(false);
				child.FindChild("max").gameObject.SetActive(true);
				child.FindChild("level1").gameObject.SetActive(false);
				child.FindChild("level2").gameObject.SetActive(false);
				level = (npc.level - 1);
			}
			else
			{
				child.FindChild("level2").gameObject.SetActive(true);
				child.FindChild("max").gameObject.SetActive(false);
				
				// The cost is looked up by the current level with category 1, the same lookup
				// UpdateHeroBtn uses when it charges.
				UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, level);
				int coin = _data.coin;
				int payNum = _data.gold;
				
				child.FindChild("labelcoin").GetComponent<UILabel>().text = coin.ToString();
				child.FindChild("labelgold").GetComponent<UILabel>().text = payNum.ToString();
			}

			// Both level labels are written even when the max branch has hidden them.
			child.FindChild("level1").GetComponent<UILabel>().text = npc.level.ToString();
			child.FindChild("level2").GetComponent<UILabel>().text = nextLevel+"" ;
			child.FindChild("rolepic").GetComponent<AsynTexture>().SetData(heroData.icon, Vector3.one);
			child.FindChild("kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(heroData.quality);
			child.FindChild("di").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(heroData.quality);
		}

		
	}
	
	/// <summary>
	/// The hero index comes from the name of the button's first child, so a child named "1" selects
	/// the second hero. It is stored in the controller before the bounds check so that SuperUpGrade
	/// and SuperLevelUpSuccess later read the same slot.
	/// </summary>
	private void UpdateHeroBtn(GameObject go)
	{
		int index = int.Parse(go.transform.GetChild(0).name);

		SettleLabelController.getInstance().SetFightNpcNum(index);

		if (mFormationNpcs.Count <= index)
			return;

		NpcObject npc = mFormationNpcs[index];
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId);
		if (npc.level >= heroData.levelmax)
		{
			string str = TextItemManager.getInstance().GetText("level_hint");
			MsgHintController.getInstance().Hint(str);
			mIsMaxUpGradeShow = true;
		}
		else if (!mIsMaxUpGradeShow && npc.level >= 5 && GameConfig.GetChargeMaxHero() == 1)
		{
			MaxUpgradeController.getInstance().SetNpcdata(1, npc, this.SuperUpGrade);
			MaxUpgradeController.getInstance().InitUI();
			mIsMaxUpGradeShow = true;
		}
		else
		{
			UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, npc.level);
			int coin = _data.coin;
			int payNum = _data.gold;
			int currentCoin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
			int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
			// Coins are checked first, so a player short of both currencies sees only the coin
			// case.
			if (currentCoin < coin)
				LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
			else if (gold < payNum)
				LHelp.GreenVersionNotDiamondCase (GameConfig.GetGreenVersions(), null);
			else
			{
				// The old level is kept so CheckLevelGift can walk every level passed.
				int oldlevel = npc.level;
				npc.level = npc.level + 1;
				ServiceManager.ServiceScene.GetMainRole().AddCoin(0 - coin);
				ServiceManager.ServiceScene.GetMainRole().AddGold(0 - payNum);
				// The panels are redrawn with the raised level before the NPC is synced and tasks
				// are checked.
				ShowHeroUpdateData();
				ServiceManager.UpdateNpcInfo(npc);
				CheckLevelGift(oldlevel, npc.level);
				ServiceManager.CheckUserTask(2);
                ServiceManager.CheckUserTask(4);
			}
		}
	}
	
	public void OnUpdate()
	{
		SetDisPlayStep();
	}

	/// <summary>
	/// Each step runs its show action on the first frame, then waits until time exceeds
	/// mFrame[step] before moving on. For example, step 1 shows the win or loss effect at once and
	/// advances once more than 0.8 s have built up. The time increment at the end runs on every
	/// call, including while step is -1.
	/// </summary>
	public void SetDisPlayStep()
	{
		if(step == 1)
		{
			if(!mShowLabel)
			{
				mShowLabel = true;
				if(data.isWin == 1)
				{
					mWinEffect.SetActive(true);
				}
				else
				{
					mLostEffect.SetActive(true);
				}

			}
			else if(time > mFrame[step])
			{
				step++;
				time = 0;
				mShowLabel = true;
			}
		}
		else if(step == 2)
		{
			if(!mShowUpgrade)
			{
				mShowUpgrade = true;
			
				for (int i = 0; i < mUpGradePanel.Count; i++)
				{
					var uitween = mUpGradePanel[i].GetComponent<UiTweenGroup>();
					if(uitween != null)
					{
						uitween.enabled = true;
					}
				}
			}
			else if(time > mFrame[step])
			{
				step++;
				time = 0;
				mShowUpgrade = false;
			}
		}
		else if(step == 3)
		{
			// Step 3 stays active until both coins and points are done. Coins rise by data.Gold
			// per second, so the count takes about one second. With Gold 200 at 0.02 s per frame,
			// each frame adds 4. A Gold of 0 finishes on the first frame, because 0 < 0 is false.
			if(!mShowCoin || !mShowPoint)
			{
				if(!mShowCoin)
				{
					if(!mGetCoins.gameObject.activeSelf)
					{
						mGetCoins.gameObject.SetActive(true);
					}
					mCoin+=data.Gold*Time.deltaTime;
					if(mCoin<data.Gold)
					{
						mCoinLabel.text = "X" + (int)mCoin;
					}
					else
					{
						mShowCoin = true;
						mCoin = data.Gold;
						mCoinLabel.text = "X" + (int)mCoin;
					}
				}

				// Points earned are shown in a single frame, unlike the coin count-up.
				if(!mShowPoint)
				{
					mShowPoint = true;
					if(!mGetPoint.gameObject.activeSelf)
					{
						mGetPoint.gameObject.SetActive(true);
					}
					
					mGetPoint.FindChild("num").GetComponent<UILabel>().text = data.Point.ToString();
					mGetPoint.FindChild("num").gameObject.SetActive(true);
				}
			
			}
			else if(time > mFrame[step])
			{
				step++;
				time = 0;
				mCoin = 0;
				mShowCoin = false;
				mShowPoint = false;
			}
		}
		else if(step == 4)
		{
			if(!mShowPoint)
			{
				// The total rises at twice data.Point per second, so the count takes about half a
				// second. With OldPoint 100 and Point 50 it climbs 100 per second from 100 to 150.
				// The final label shows the exact sum rather than the truncated counter.
				mPoint+=data.Point*Time.deltaTime*2;
				if(mPoint<data.OldPoint+data.Point)
				{
					mPoints.FindChild("num").GetComponent<UILabel>().text = "" + (int)mPoint;
				}
				else
				{
					mShowPoint = true;
					mPoints.FindChild("num").GetComponent<UILabel>().text = ""+(data.OldPoint+data.Point);
				}
			}

			// The buttons appear on the first frame of step 4, while the total is still counting.
			// Ending the step depends only on mShowBtn and time.
			if(!mShowBtn)
			{
				mShowBtn = true;
				mBtnAgain.SetActive(true);
				mBtnShop.SetActive(true);
				mBtnRank.SetActive(true);
			}
			else if(time > mFrame[step])
			{
				step = -1;
				time = 0;
				mPoint = 0;
				mShowBtn = false;
			}
		}
		time+=Time.deltaTime;
	}

	/// <summary>
	/// Only the first mFormationNpcs.Count upgrade buttons get click handlers, matching the panels
	/// filled in ShowHeroUpdateData.
	/// </summary>
	void RisEventListener()
	{
		mLabMono.SetDelegate(OnUpdate);

		for (int i = 0; i < mFormationNpcs.Count; i++)
		{
			UIEventListener.Get(mUpGradePanel[i].FindChild("btnupdate").gameObject).onClick = this.UpdateHeroBtn;
		}
		
		UIEventListener.Get(mBtnAgain).onClick = this.AgainBtn;
		UIEventListener.Get(mBtnShop).onClick = this.GoShopBtn;
		UIEventListener.Get(mBtnRank).onClick = this.GoRankBtn;

		// Both handlers listen to the same event, and each acts only on its own product id.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", SuperLevelUpSuccess);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);

    }

	void RemoveListener()
	{
		mLabMono.DelDelegate(OnUpdate);
		UIEventListener.Get(mBtnAgain).onClick = null;
		UIEventListener.Get(mBtnShop).onClick = null;
		UIEventListener.Get(mBtnRank).onClick = null;

		for (int i = 0; i < mFormationNpcs.Count; i++)
		{
			UIEventListener.Get(mUpGradePanel[i].FindChild("btnupdate").gameObject).onClick = null;
		}
		
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", SuperLevelUpSuccess);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// The amounts credited come from charge config ids 1012 for diamonds and 1011 for coins.
    /// </summary>
    private void OnPayCallBack(object obj)
    {
        var id = (string)obj;
        if (IAPPropID.IDContrains("Gold_300", id))
        {
            //发钻石
            ServiceManager.ServiceScene.GetMainRole().AddGold(ReadDiamondAndGoldChargeData(1012));
        }
        else if (IAPPropID.IDContrains("Coin_300000", id))
        {
            //发金币
            ServiceManager.ServiceScene.GetMainRole().AddCoin(ReadDiamondAndGoldChargeData(1011));
        }
    }
    /// <summary>
    /// 读取金币钻石的充值信息
    /// </summary>
    private int ReadDiamondAndGoldChargeData(int _id)
    {
        // The config's items string is split on commas and its third field parsed, so "a,b,500"
        // yields 500. A non-numeric field makes int.Parse throw.
        ChargeData _data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(_id);
        string[] _data_items = _data.items.Split(',');
        return int.Parse(_data_items[2]);
       
    }

    /// <summary>
    /// Closing turns PVE off and loads the "Main" scene instead of only hiding this window.
    /// </summary>
    protected override void OnClickClose(GameObject go)
    {
        FightManager.GetInstance().SetPve(false);
        SwitchLevel.LoadLevel("Main");
    }

    
    //检测是否该开放礼包
    private void CheckLevelGift(int oldlevel,int newlevel)
    {
        // Each level above oldlevel, up to and including newlevel, gets its gift check. For
        // example, 4 to 5 checks only level 5, while 5 to 60 checks levels 6 through 60. A missing
        // cost entry is logged and skipped.
        for (int index = oldlevel + 1; index <= newlevel; index++)
        {
            UpGradeData upgradeData = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, index);
            if (upgradeData == null)
            {
                Debug.LogError("Error! UpGrade Cost is Null , Level :" + index);
                continue;
            }
            
            upgradeData.upgradeEvent.CheckLevelGift(3);
        }
    }

    public void PlayerUpgradeSuccessedSound()
    {
        // The sound plays 0.3 s late, and only when an AudioSource exists and the sound setting is
        // 1.
        AudioSource audio = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if(audio!=null && IHelp.GetSound()==1)
            audio.PlayDelayed(0.3f);
    }
    
	void ShowDiamondHint()
	{
        if (transform == null)
            return;
        LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
	}

    /// <summary>
    /// A purchase sets the hero straight to level 60. The hero slot is the one UpdateHeroBtn stored
    /// in the controller before offering the purchase.
    /// </summary>
    private void SuperLevelUpSuccess(object obj)
    {
        var id = (string)obj;
        if (IAPPropID.IDContrains("Hero_Max", id))
        {
            PlayerUpgradeSuccessedSound();

            int index = SettleLabelController.getInstance().GetFightNpcNum();
            NpcObject npc = mFormationNpcs[index];
            int oldlevel = npc.level;
            npc.level = 60;

            ShowHeroUpdateData();
            ServiceManager.UpdateNpcInfo(npc);
            ServiceManager.CheckUserTask(2);
            ServiceManager.CheckUserTask(4);
            CheckLevelGift(oldlevel, npc.level); 
        }
    }

    private void SuperUpGrade()
    {
		int index = SettleLabelController.getInstance().GetFightNpcNum();
		NpcObject npc = mFormationNpcs[index];
		// Passed to MaxUpgradeController as the confirm callback; it starts the "Hero_Max" payment
		// only for heroes below level 60.
		if(npc.level < 60)
		{
            DXIGame.Pay("Hero_Max");
            CSharpRoot.Instance.SendEvent("event_006");
		}
		else
		{
			Debug.LogError ("have enough level");
		}
    }

	private void Cancel()
	{
		
	}
	
	private void AgainBtn(GameObject go)
	{
		// 体力不足处理
		int count = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
		// A remaining count of zero or below shows a hint instead of starting another fight.
		if(count <= 0)
		{
			String msg = TextItemManager.getInstance().GetText("guidelab_counthavenone");
			MsgHintController.getInstance().ShopHint(msg);
		}else{
			CarbonLabelController.getInstance().GetFightStart();
		}
	}
	
	private void GoShopBtn(GameObject go)
	{
		IntegralShopController.getInstance().InitUI();
	}
	
	private void GoRankBtn(GameObject go)
	{
		int passNum = ServiceManager.ServiceScene.GetMainRole().GetPassNum();
		int passTime = ServiceManager.ServiceScene.GetMainRole().GetPassTime();
		// The rank view is given the main role's pass count and pass time before it opens.
		IntegralRankController.getInstance().SetRank(passNum,passTime);
		IntegralRankController.getInstance().InitUI();
	}

	public override void Destroy()
	{
		// Listeners are removed before mLabMono and mFormationNpcs are nulled, because
		// RemoveListener uses both.
		RemoveListener();
		
		SceneScriptManager.UnReg(mLabMono);
		mLabMono = null;

		data = null;
		mPanel = null;
		mTimeLabel = null;
		mRoundLabel = null;
		mCoinLabel = null;
		mWinEffect = null;
		mLostEffect = null;
		
		mFormationNpcs = null;

		base.Destroy();
	}

}
//-----------------------------------------------------------------
public class SettleLabelMono:IMonoBase
{
	/// <summary>
	/// Holds at most one callback; setting a new one replaces the old.
	/// </summary>
	public VoidDelegate mUpdateDelegate;

	public override void Start()
	{
		base.Start();
	}

	
	public void SetDelegate(VoidDelegate callback)
	{
		mUpdateDelegate = callback;
	}
	
	public void DelDelegate(VoidDelegate callback)
	{
		// Clears whatever delegate is stored, whichever callback is passed in.
		mUpdateDelegate = null;
	}
	
	public override void Update()
	{
		base.Update();
		// With no delegate set, Update does nothing beyond the base call.
		if(mUpdateDelegate != null)
			mUpdateDelegate();

	}
}
//-----------------------------------------------------------------
public class UISettleMono : IMonoBase
{
	public VoidDelegate mCallBack;
	
	public void Init(VoidDelegate callBack)
	{
		this.mCallBack = callBack;
	}
	
	public override void Update()
	{
		// The callback is called without a null check, so Init must run before the first Update,
		// and Update must not run after OnDestroy has cleared it.
		mCallBack();
	}
	
	public override void OnDestroy()
	{
		mCallBack = null;
	}
}
