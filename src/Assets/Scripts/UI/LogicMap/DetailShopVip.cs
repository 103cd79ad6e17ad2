/*
 * Fills and runs one VIP tier page, where data is the tier shown and 1 to 4 are handled.
 * CreateDetailShopVip stores root and data and then calls Init. Init looks up child widgets by
 * path, calls Reuse to fill them, and registers click and pay-callback listeners. Reuse compares
 * the player's VIP level with the tier to choose the price panel or the "become" panel. It loads
 * the description, a hero reward from config key "data-8" and seven item rewards from keys
 * "data-1" to "data-7". The buy button starts a payment, and a matching pay callback sets the
 * level, queues hero rewards and dispatches refresh events. Destroy removes the listeners and
 * clears references.
 */
using UnityEngine;

public class DetailShopVip
{
    private GameObject root;//父节点
    /// <summary>
    /// Tier number this page shows; Reuse builds config keys from it, such as "2-8" for tier 2's
    /// hero slot.
    /// </summary>
    private int data; //当前页面所在数值
	private UISprite mVipLv;
	private UISprite mVipPic;
	private UISprite mVipLv2;   //底下的VIP文字
	private Transform mTcom;
	private Transform mBecome;
	private UILabel mBecomelabel;
	private UISprite mBecomeSprite;
	/// <summary>
	/// Player's VIP level read in Reuse; Confirm uses it as the starting level when queuing rewards
	/// after a purchase.
	/// </summary>
	private int mcurrentlv;

	private UISprite mNextlvpic;
	private int mnextlv;

	private AsynTexture mIconmodel;  //英雄头像
	private UILabel mRmbbg;

	private UISprite mBtnFont1;
	private UISprite mBtnFont2;

	private Transform mBtnRmbPic;  //按钮人民币
	private UISprite mBtnRmb1;
	private UISprite mBtnRmb2;
	private UISprite mBtnRmb3;

	private UILabel mInfo;

	private Transform mStar6;
	private Transform mStar5;
	private Transform mStar4;
	private Transform mStar3;

	private AsynTexture mRewardicon;
	private UISprite mFrame;//品质边框
	private UISprite mFramebg;//品质背景
	private UILabel mRewardnum;
	/// <summary>
	/// Price for this tier from GetVipUpCostMoney(data); ChangeBtnFontPos splits it into digit
	/// sprites.
	/// </summary>
	private int mrmb;

	private string reward;
	private VipData vipdata;
	private RewardInfoData rewardinfodata;
    private  ItemsData itemdata;

	private GameObject mShopBtn;

	/// <summary>
	/// Five digit sprites for the hero power number; SetText pairs mNum[i] with num.nums[i].
	/// </summary>
	private UISprite[] mNum;

	private AsynTexture t;
	private GameObject mVipEffect;//升级前特效
	/// <summary>
	/// Config key "data-slot" of the reward icon last clicked, read by Title.
	/// </summary>
	private string mRewardKey;
	private int mSortOrder;


	/// <summary>
	/// root and data are set before Init, because Init and Reuse read both.
	/// </summary>
	public static DetailShopVip CreateDetailShopVip(int _data, GameObject _root)
    {
        DetailShopVip mDetailShopVip = new DetailShopVip();
        mDetailShopVip.root = _root;
        mDetailShopVip.data = _data;
        mDetailShopVip.Init();
        return mDetailShopVip;
    }

   //控件初始化
    public void Init()
    {
		// Every path is relative to root and must exist, or the chained GetComponent or transform
		// access fails.
		mTcom = root.transform.FindChild("tcom");
		mBecome = root.transform.FindChild("become");
		mBecomelabel = mBecome.transform.FindChild("Label").GetComponent<UILabel>();
		mBecomeSprite = mBecome.transform.FindChild("vip").GetComponent<UISprite>();
		mVipPic = root.transform.FindChild("sbg/vippic").GetComponent<UISprite>();
		mVipLv = root.transform.FindChild("sbg/vip").GetComponent<UISprite>();
		mVipLv2 = root.transform.FindChild("info/t/vipnum").GetComponent<UISprite>();
		mNextlvpic = root.transform.FindChild("tcom/nextnum/vip").GetComponent<UISprite>();
		mRmbbg = root.transform.FindChild("tcom/table").GetComponent<UILabel>();
		mBtnRmbPic = root.transform.FindChild("tcom/btn/btn/tu");
		mBtnRmb1 = root.transform.FindChild("tcom/btn/btn/num1").GetComponent<UISprite>();
		mBtnRmb2 = root.transform.FindChild("tcom/btn/btn/num2").GetComponent<UISprite>();
		mBtnRmb3 = root.transform.FindChild("tcom/btn/btn/num3").GetComponent<UISprite>();
		mInfo = root.transform.FindChild("info/t/info").GetComponent<UILabel>();
		mIconmodel = root.transform.FindChild ("reward/icon/icon").GetComponent<AsynTexture> ();
		mShopBtn = root.transform.FindChild("tcom/btn/btn").gameObject;
		mVipEffect = root.transform.FindChild("Effect 1").gameObject;

		mStar6 = root.transform.FindChild("reward/panel/stars6");
		mStar5 = root.transform.FindChild("reward/panel/stars5");
		mStar4 = root.transform.FindChild("reward/panel/stars4");
		mStar3 = root.transform.FindChild("reward/panel/stars3");


		// Filled in reverse node order: mNum[0] is node "num/4" and mNum[4] is node "num/0".
		mNum = new UISprite[5];
		mNum[0] = root.transform.FindChild("reward/panel/num/4").GetComponent<UISprite>();
		mNum[1] = root.transform.FindChild("reward/panel/num/3").GetComponent<UISprite>();
		mNum[2] = root.transform.FindChild("reward/panel/num/2").GetComponent<UISprite>();
		mNum[3] = root.transform.FindChild("reward/panel/num/1").GetComponent<UISprite>();
		mNum[4] = root.transform.FindChild("reward/panel/num/0").GetComponent<UISprite>();

		// The currency picture under the buy button starts hidden; ChangeBtnFontPos later only
		// moves it according to the digit count.
		mBtnRmbPic.gameObject.SetActive(false);
		LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(),  mShopBtn.transform.FindChild("label").GetComponent<UISprite>());
		
		// Reuse runs before RisEventListener, so rewardinfodata, which the buy and pay handlers
		// read, is loaded before any click can arrive.
		Reuse();
		RisEventListener();
    }

	/// <summary>
	/// Refills every widget from data and the player's current VIP level, so it can be called again
	/// to refresh the page.
	/// </summary>
	public void Reuse()
	{
		mSortOrder = VipController.getInstance().GetSortOrder();
		mBecomelabel.text = TextItemManager.getInstance().GetText("diamondshoplabel2");
		// Values outside 1 to 4 match no branch and keep the sprites set earlier.
		if(data == 1)
		{
			mBecomeSprite.spriteName = "qingtongdoushi";
			mVipLv.spriteName = "qingtongdoushi";
			mVipLv2.spriteName = "vip1";
			mVipPic.spriteName = "qingtongdoushi";
		}
		else if(data == 2)
		{
			mBecomeSprite.spriteName = "baiyindoushi";
			mVipLv.spriteName = "baiyindoushi";
			mVipLv2.spriteName = "vip2";
			mVipPic.spriteName = "baiyindoushi";
		}
		else if(data == 3)
		{
			mBecomeSprite.spriteName = "huangjindoushi";
			mVipLv.spriteName = "huangjindoushi";
			mVipLv2.spriteName = "vip3";
			mVipPic.spriteName = "huangjindoushi";
		}
		else if(data == 4)
		{
			mBecomeSprite.spriteName = "zuanshidoushi";
			mVipLv.spriteName = "zuanshidoushi";
			mVipLv2.spriteName = "vip4";
			mVipPic.spriteName = "zuanshidoushi";
		}

		mBecomeSprite.MakePixelPerfect();
		mVipLv.MakePixelPerfect();
		mVipPic.MakePixelPerfect();
		
		mcurrentlv = ServiceManager.ServiceScene.GetMainRole().GetVip();
		// At level 4 or above no upgrade is offered on any tier page: the buy button, next-level
		// sprite and effect are hidden, and a fixed text replaces the price.
		if(mcurrentlv >= 4)
		{
			mShopBtn.SetActive(false);
			mNextlvpic.gameObject.SetActive(false);
			mVipPic.gameObject.SetActive(false);
			mVipEffect.SetActive(false); //小背景的光效果

			mTcom.gameObject.SetActive(true);
			mBecome.gameObject.SetActive(false);
			mRmbbg.spacingX = 1;
			mRmbbg.fontSize = 25;
			mRmbbg.color = new Color(255, 255, 0, 255);
			mRmbbg.transform.localPosition = new Vector3(290, 165, 0);
			mRmbbg.text = TextItemManager.getInstance().GetText("viplabel2");
			mVipPic.gameObject.SetActive(false);
		}
		else
		{
			// For example, a level 2 player sees the "become" panel on the tier 1 and tier 2
			// pages, and the price with the effect on the tier 3 page.
			if(mcurrentlv >= data)
			{
				mTcom.gameObject.SetActive(false);
				mBecome.gameObject.SetActive(true);
				mVipEffect.SetActive(false);
				mVipPic.gameObject.SetActive(false);
			}
			else
			{
				mTcom.gameObject.SetActive(true);
				mBecome.gameObject.SetActive(false);
				mVipEffect.SetActive(true);
				mVipPic.gameObject.SetActive(true);
			}
            // The price shown is the config cost of this page's tier itself, not a difference from
            // the current level.
            int mchangeData = ConfigManager.Instance.VipConfigClass.GetVipUpCostMoney(data);   
            int mchangeData1 = ConfigManager.Instance.VipConfigClass.GetVipUpCostMoney(mcurrentlv);
			
			mnextlv = mcurrentlv + 1;

			mrmb = mchangeData;
			mRmbbg.text = string.Format(TextItemManager.getInstance().GetText("diamondshoplabel1"), mrmb);
			mNextlvpic.gameObject.SetActive(true);
			mNextlvpic.spriteName = "vip" + data;
				
		}
		// Runs after mrmb is set in the branch above; at level 4 or above mrmb keeps its earlier
		// value, which is 0 on the first call.
		ChangeBtnFontPos(null);
        rewardinfodata = ConfigManager.Instance.VipConfigClass.GetRewardInfoData(data);             
		// Config text stores line breaks as a backslash followed by n; these are turned into real
		// newlines.
		mInfo.text = rewardinfodata.desc.Replace("\\n","\n");
        // Slot 8 of each tier holds the hero reward: its item1 is read as a hero id for the model
        // icon, star row and power number.
        reward = data + "-" + 8;
		vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(reward);
        HeroData mHeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(vipdata.item1);
		mIconmodel.SetData (mHeroData.modelicon, Vector3.one);
		ShowStar (mHeroData.quality);
		SetText("gj", LabelHelp.ParseNum(LHelp.GetHeroPower(mHeroData.attack, mHeroData.hp)));
        // Slots 1 to 7 fill the matching "info/d/i" nodes. Gold and coin use fixed icons with
        // quality 3 frames, id 4000007 is looked up in the occ config, and any other id in the
        // items config.
        for(int i = 1; i < 8; i++)
		{
            reward = data + "-" + i;
            vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(reward);
			// mRewardicon and the frame fields are reassigned for each slot, so after the loop
			// they refer to slot 7.
			mRewardicon = root.transform.FindChild("info/d/"+i+"/icon").GetComponent<AsynTexture>();
			mFrame = root.transform.FindChild("info/d/"+i+"/kuang").GetComponent<UISprite>();
			mFramebg = root.transform.FindChild("info/d/"+i+"/kuangbg").GetComponent<UISprite>();

            if (vipdata.item1 == SignInConfig.GOLD_ID)
            {
				mRewardicon.SetData("force/icons/item/gold", Vector3.one);
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
            }
            else if (vipdata.item1 == SignInConfig.COIN_ID)
            {
				mRewardicon.SetData("force/icons/item/coin", Vector3.one);
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
            }
            else if(vipdata.item1 == 4000007)
			{
				OccData mTransformCardData = ConfigManager.Instance.OccConfigClass.GetOccData(vipdata.item1);
				mRewardicon.SetData(mTransformCardData.icon, Vector3.one);
				int quality = mTransformCardData.quality;
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
			}
            else
            {
                itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(vipdata.item1);
				mRewardicon.SetData(itemdata.icon, Vector3.one);
                int quality = itemdata.quality;
				mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
				mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
            }

			mRewardnum = root.transform.FindChild("info/d/"+i+"/num").GetComponent<UILabel>();
			mRewardnum.text = vipdata.num + "";
		}
    	
	}

	/// <summary>
	/// Sets digit sprite names as "v0" plus a digit and positions them by digit count. For 365, a =
	/// 3, b = (365 - 300) / 10 = 6 and c = 5, giving v03, v06 and v05. Each branch sets the digit
	/// sprites inactive, and values with four or more digits change nothing.
	/// </summary>
	private void ChangeBtnFontPos(object go)
	{
		if(mrmb.ToString().Length == 1)
		{
			mBtnRmbPic.localPosition = new Vector3(-35, 0, 0);
			mBtnRmb1.transform.localPosition = new Vector3(-10, 0, 0);
			mBtnRmb1.gameObject.SetActive(false);
			mBtnRmb2.gameObject.SetActive(false);
			mBtnRmb3.gameObject.SetActive(false);

			mBtnRmb1.spriteName = "v0"+ mrmb;
		}
		else if(mrmb.ToString().Length == 2)
		{
			mBtnRmbPic.localPosition = new Vector3(-45, 0, 0);
			mBtnRmb1.transform.localPosition = new Vector3(-25, 0, 0);
			mBtnRmb2.transform.localPosition = new Vector3(-5, 0, 0);
			mBtnRmb1.gameObject.SetActive(false);
			mBtnRmb2.gameObject.SetActive(false);
			mBtnRmb3.gameObject.SetActive(false);

			int a = mrmb / 10;
			int b = mrmb % 10;
			mBtnRmb1.spriteName = "v0" + a;
			mBtnRmb2.spriteName = "v0" + b;
		}
		else if(mrmb.ToString().Length == 3)
		{
			mBtnRmb1.gameObject.SetActive(false);
			mBtnRmb2.gameObject.SetActive(false);
			mBtnRmb3.gameObject.SetActive(false);

			int a = mrmb / 100;
			int b = (mrmb - a*100) / 10;
			int  c = mrmb % 10;

			mBtnRmb1.spriteName = "v0" + a;
			mBtnRmb2.spriteName = "v0" + b;
			mBtnRmb3.spriteName = "v0" + c;

		}
	}

  /// <summary>
  /// Walks down from index 4 and hides each sprite whose num.nums entry parses to 0, stopping at
  /// the first non-zero one. The sprites still active then get the name head plus their digit. For
  /// nums 1,2,0,0,0 by index, indices 2 to 4 are hidden and the rest read gj1 and gj2. Hidden
  /// sprites are not reactivated here.
  /// </summary>
  public void SetText(string head, NumHelp num)
    {
        for (int i = 4; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mNum[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }

        for(int i = 0; i <= 4; i++)
        {
            if (mNum[i].gameObject.activeSelf )
            {
                mNum[i].spriteName = head + num.nums[i];
            }
        }
    }



	/// <summary>
	/// Shows exactly one of the four star rows for quality 3 to 6; any other value leaves the rows
	/// as they were.
	/// </summary>
	private void ShowStar(int starnum)
	{
		
		switch(starnum)
		{
		case 3:
			mStar3.gameObject.SetActive(true);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(false);
			break;
		case 4:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(true);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(false);
			break;
		case 5:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(true);
			mStar6.gameObject.SetActive(false);
			break;
		case 6:
			mStar3.gameObject.SetActive(false);
			mStar4.gameObject.SetActive(false);
			mStar5.gameObject.SetActive(false);
			mStar6.gameObject.SetActive(true);
			break;
		}
		

	}

	/// <summary>
	/// Each slot icon from 1 to 7 gets a handler that records its key before opening the detail
	/// view. The pay callback is registered on the shared client dispatcher, and Destroy removes
	/// it.
	/// </summary>
	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopVipBtn;
		UIEventListener.Get(root.transform.FindChild("info/d/"+1+"/icon").gameObject).onClick = OpenTitle1;
		UIEventListener.Get(root.transform.FindChild("info/d/"+2+"/icon").gameObject).onClick = OpenTitle2;

		UIEventListener.Get(root.transform.FindChild("info/d/"+3+"/icon").gameObject).onClick = OpenTitle3;
		UIEventListener.Get(root.transform.FindChild("info/d/"+4+"/icon").gameObject).onClick = OpenTitle4;
		UIEventListener.Get(root.transform.FindChild("info/d/"+5+"/icon").gameObject).onClick = OpenTitle5;
		UIEventListener.Get(root.transform.FindChild("info/d/"+6+"/icon").gameObject).onClick = OpenTitle6;
		UIEventListener.Get(root.transform.FindChild("info/d/"+7+"/icon").gameObject).onClick = OpenTitle7;

		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
	}

	private void RemoveListener()
	{
		// Clears the buy button handler, the click handler of mRewardicon (slot 7 after Reuse) and
		// the pay callback.
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get(mRewardicon.gameObject).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
	}

	/// <summary>
	/// The OpenTitle handlers differ only in their slot number; Title reads the key they store.
	/// </summary>
	private void OpenTitle1(GameObject go)
	{
		mRewardKey = data + "-" + 1;
		Title();
	}
	
	private void OpenTitle2(GameObject go)
	{
		mRewardKey = data + "-" + 2;
		Title();
	}
	
	private void OpenTitle3(GameObject go)
	{
		mRewardKey = data + "-" + 3;
		Title();
	}
	private void OpenTitle4(GameObject go)
	{
		mRewardKey = data + "-" + 4;
		Title();
	}

	private void OpenTitle5(GameObject go)
	{
		mRewardKey = data + "-" + 5;
		Title();
	}

	private void OpenTitle6(GameObject go)
	{
		mRewardKey = data + "-" + 6;
		Title();
	}

	private void OpenTitle7(GameObject go)
	{
		mRewardKey = data + "-" + 7;
		Title();
	}

	

	/// <summary>
	/// Chooses a detail view by reward id. Gold opens type 3 and coin type 2, both passed the
	/// amount; id 4000007 opens type 4 with the id. Other ids are looked up in the items config:
	/// items of type 2 open the equipment view with type 4, the rest the prop view with type 1.
	/// Each branch sets the type and data before calling InitUi.
	/// </summary>
	private void Title()
	{
		VipData vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(mRewardKey);
		if(vipdata.item1 == SignInConfig.GOLD_ID)
		{
			PropDetailController.getInstance().SetType(3);
			PropDetailController.getInstance().SetData(vipdata.num);
			PropDetailController.getInstance().InitUi();
		}
		else if(vipdata.item1 == SignInConfig.COIN_ID)
		{
			PropDetailController.getInstance().SetType(2);
			PropDetailController.getInstance().SetData(vipdata.num);
			PropDetailController.getInstance().InitUi();
		}
		else if(vipdata.item1 == 4000007)
		{
			PropDetailController.getInstance().SetType(4);
			PropDetailController.getInstance().SetData(vipdata.item1);
			PropDetailController.getInstance().InitUi();
		}
		else
		{
			// This local hides the int field data inside this block; data.id here is the item id.
			ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(vipdata.item1);
			if(data.type == 2)
			{
				EquitmentDetailController.getInstance().SetType(4);
				EquitmentDetailController.getInstance().SetData(data.id);
				EquitmentDetailController.getInstance().InitUi();
			}
			else
			{
				PropDetailController.getInstance().SetType(1);
				PropDetailController.getInstance().SetData(data.id);
				PropDetailController.getInstance().InitUi();
			}
		}

	}

	private void OnPayCallBack(object obj)
	{
		// The event payload is cast to string, so a payload of another type throws here.
		string param = (string)obj;
		
		Debug.Log(param);
		// Confirm runs only when the payload matches this page's payid, so a page reacts only to
		// payments for its own product.
		if (IAPPropID.IDContrains(rewardinfodata.payid,param))
		{
			Debug.Log(param);
			Confirm();
		}
    }

	private void ShopVipBtn(GameObject go)
	{
		// Only starts the payment; the level change waits for the Event_PayCallBack handled in
		// OnPayCallBack.
		RENBENEXGame.Pay(rewardinfodata.payid);
        CSharpRoot.Instance.SendEvent("event_008");
	}


	private void Confirm()
	{
		// Sets the level to this tier and then reads it back, so the loop uses whatever level the
		// role actually holds.
		ServiceManager.ServiceScene.GetMainRole().SetVip(data);
		int mNewlv = ServiceManager.ServiceScene.GetMainRole().GetVip();

		// Queues the slot-8 hero of every level above the old one up to the new one. For a level 1
		// player buying tier 3, levels 2 and 3 are queued and level 1 is skipped.
		for (int i = mcurrentlv; i <= mNewlv; ++i)
        {
			if(i != mcurrentlv)
			{
				vipdata = ConfigManager.Instance.VipConfigClass.GetVipData(i + "-" + 8);

				VipController.getInstance().AddListid (vipdata.item1);
			}
        }

		// Both events are dispatched after the role level and reward queue are updated.
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_ShowGetHeroPanel", data);
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", UIREFRESH.REFRESH_DIAMONDSHOP_VIP);
	}

	private void Cancel()
	{

	}
	public void Destroy()
	{
		// Runs first, while mShopBtn and mRewardicon are still set, because RemoveListener reads
		// them before they are nulled below.
		RemoveListener();
		root = null;
		mVipLv = null;
		mVipLv2 = null;
		mNextlvpic = null;
		mIconmodel = null;
		mRmbbg = null;
		mBtnRmb1 = null;
		mBtnRmb2 = null;
		mInfo = null;
		mStar6 = null;
		mStar5 = null;
		mStar4 = null;
		mStar3 = null;

		mRewardicon = null;
		mFrame = null;
		mFramebg = null;
		mRewardnum = null;
		vipdata = null;
		rewardinfodata = null; 
		itemdata = null;
		mShopBtn = null;
		mNum = null;
		t = null;
		mVipEffect = null;
	}
}
