/*
 * Shows one equipment entry in a shop list and runs its purchase. CreateEquipmentItem stores the
 * item id in data and builds the drag item. Init then finds the child widgets and calls Info,
 * which fills them from the shop and item config for that id. IsHave switches to the bought-state
 * button if the main role already holds the item, and RisEventListener wires the buy button and
 * the icon. ShopBtn checks both currencies, then either opens a message box whose confirm callback
 * is confirm or calls confirm directly; confirm deducts the price and grants one item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopEquipment : UIDragItem {
	/// <summary>
	/// Shop and item config id for this entry; every config lookup in the class uses it as the key.
	/// </summary>
	int data;
	private UISprite mTopLbg;
	private UISprite mTopRbg;
	private UISprite mCenterbg;
	private UISprite mBtmLbg;
	private UISprite mBtmRbg;

	private UISprite mFightPic;
	private UISprite mFightPicAttack;
	private UISprite mFightPicBlood;
	private Transform mFights;
	/// <summary>
	/// Digit sprites of the fight number; Init binds index 0 to child "4" and index 4 to child "0".
	/// </summary>
	private UISprite[] mFight;

	private AsynTexture mIcon;
	private UILabel mName;

	private UISprite mSalepic;
	private UILabel mSalenum;

	/// <summary>
	/// Six star objects in order; ShowStar activates a leading run of them.
	/// </summary>
	private List<GameObject> mStars;

	/// <summary>
	/// Buy button and its bought-state counterpart, which Info, IsHave and confirm switch as a
	/// pair.
	/// </summary>
	private GameObject mShopBtn;
	private GameObject mShopBtnOff;
	private GameObject mHot;
	public ShopEquipment () {

	}

	/// <summary>
	/// data is set before CreatDragItem so that it already holds the id whenever Init runs, because
	/// Info and IsHave read it.
	/// </summary>
	public static ShopEquipment CreateEquipmentItem (int _data, DragItemData _parameter) {
		ShopEquipment inst = new ShopEquipment();
        inst.data = _data;
        inst.CreatDragItem(_parameter);
        
		return inst;
	}
    public override void Init() {
        base.Init();
        // Each path must exist under this transform; FindChild returns null for a missing child
        // and the GetComponent call on it then throws.
        mTopLbg = transform.FindChild("content/kuangbg/top/l").GetComponent<UISprite>();
        mTopRbg = transform.FindChild("content/kuangbg/top/r").GetComponent<UISprite>();
        mCenterbg = transform.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
        mBtmLbg = transform.FindChild("content/kuangbg/btm/l").GetComponent<UISprite>();
        mBtmRbg = transform.FindChild("content/kuangbg/btm/r").GetComponent<UISprite>();
	    mFightPic = transform.FindChild("content/kuangbg/font").GetComponent<UISprite>();
	    mFightPicAttack = transform.FindChild("content/kuangbg/font1").GetComponent<UISprite>();
	    mFightPicBlood = transform.FindChild("content/kuangbg/font2").GetComponent<UISprite>();
        mIcon = transform.FindChild("content/head/icon").GetComponent<AsynTexture>();
        mName = transform.FindChild("content/kuangbg/name").GetComponent<UILabel>();

	    mSalepic = transform.FindChild("content/btn/bg2").GetComponent<UISprite>();
	    mSalenum = transform.FindChild("content/btn/goldnum").GetComponent<UILabel>();


        mShopBtn = transform.FindChild("content/btn").gameObject;
	    mShopBtnOff = transform.FindChild("content/btnoff").gameObject;
	    mHot = transform.FindChild("content/hot").gameObject;

	    mStars = new List<GameObject>();
		mStars.Add(transform.FindChild("content/stars/star1").gameObject);
        mStars.Add(transform.FindChild("content/stars/star2").gameObject);
        mStars.Add(transform.FindChild("content/stars/star3").gameObject);
        mStars.Add(transform.FindChild("content/stars/star4").gameObject);
        mStars.Add(transform.FindChild("content/stars/star5").gameObject);
        mStars.Add(transform.FindChild("content/stars/star6").gameObject);
		
		// The array runs opposite to the child names, which SetFight relies on when it trims
		// digits from index 4 downward.
		mFight = new UISprite[5];
		mFight [0] = transform.FindChild ("content/kuangbg/fightnum/4").GetComponent<UISprite> ();
		mFight [1] = transform.FindChild ("content/kuangbg/fightnum/3").GetComponent<UISprite> ();
		mFight [2] = transform.FindChild ("content/kuangbg/fightnum/2").GetComponent<UISprite> ();
		mFight [3] = transform.FindChild ("content/kuangbg/fightnum/1").GetComponent<UISprite> ();
		mFight [4] = transform.FindChild ("content/kuangbg/fightnum/0").GetComponent<UISprite> ();

		mFights = transform.FindChild ("content/kuangbg/fightnum");
		// The generic fight caption stays hidden; Info shows the attack or blood caption instead,
		// chosen by subtype.
		mFightPic.gameObject.SetActive (false);
		// Info runs first because it resets the buttons to the buyable state; IsHave, called after
		// it, may then switch them to the owned state.
		Info ();
		IsHave ();
        RisEventListener();
    }

	public void Info(){
		mShopBtn.SetActive(true);
		mShopBtnOff.SetActive(false);
	    mHot.SetActive(false);
		ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		
		// The as-cast yields null when the id is not an equipment item, and the subtype read below
		// would then throw, so data must name an equipment item.
		EquitmentData equipdata =  ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
		
		// Subtype 1 shows the attack caption and subtype 2 the blood caption; any other subtype
		// leaves both captions as they are.
		if (equipdata.subtype == 1) {
			mFightPicAttack.gameObject.SetActive(true);
			mFightPicBlood.gameObject.SetActive(false);
		} else if (equipdata.subtype == 2) {
			mFightPicAttack.gameObject.SetActive(false);
			mFightPicBlood.gameObject.SetActive(true);
		}
		
		mIcon.SetData(equipdata.cardmode, UnityEngine.Vector3.one);
        mName.text = equipdata.name;

		// The first base property supplies the displayed fight number, so baseprops must hold at
		// least one entry.
		int fight = equipdata.baseprops [0].PropValue;

		// Right-aligns the number in five digit slots 17 units wide: for fight 123 there are 2
		// blank slots and an offset of 34, so the group moves 34 units left of its current
		// localPosition.
		int blankDigits = 5 - fight.ToString ().Length ;
		int offset = blankDigits * (17);
		mFights.localPosition = new UnityEngine.Vector3(mFights.localPosition.x - offset , mFights.localPosition.y , mFights.localPosition.z);
		SetFight ("gj" , LabelHelp.ParseNum (fight));

		// The hot badge is only turned on here; Info switched it off at its start.
		if (shopdata.hot == 1) {
			mHot.SetActive(true);
		}

        // The price shows one currency: with coin 0, the gold field appears beside the diamond
        // sprite, otherwise the coin field beside the gold sprite. Example: coin 0 and gold 50
        // show the diamond sprite and 50.
        if (shopdata.coin + string.Empty == "0")
		{
            mSalepic.spriteName = "diamond";
			mSalenum.text = shopdata.gold + string.Empty;
		}
		else
		{
			mSalepic.spriteName = "gold";
			mSalenum.text = shopdata.coin  + string.Empty;
		}
		
		// Quality picks the frame sprites and, through ShowStar, the star count, so it must not
		// exceed the six stars in mStars.
		int quality = equipdata.quality;
		mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		ShowStar(quality);
	}
	/// <summary>
	/// First hides digits from index 4 downward while their value parses to 0, stopping at the
	/// first nonzero digit. It then names each still-active sprite head plus its digit string.
	/// Example: nums "1","2","3","0","0" hides indexes 4 and 3 and sets the rest to gj1, gj2 and
	/// gj3. Sprites are only hidden here, never reactivated, and num.nums needs five entries that
	/// int.Parse accepts.
	/// </summary>
	public void SetFight(string head , NumHelp num)
	{
		
		for (int i = 4; i >= 0; i--) {
			if (int.Parse(num.nums[i]) == 0)
			{
				mFight [i].gameObject.SetActive (false);
			}
			else
			{
				break;
			}
		}
		for (int i = 0; i <= 4; i++) {
			
			if(mFight[i].gameObject.activeSelf)
			{
				mFight [i].spriteName = head + num.nums[i];
			}
		}
	}
	/// <summary>
	/// Activates the first starnum stars without hiding the rest; a starnum above 6 throws on the
	/// list index.
	/// </summary>
	private void ShowStar(int starnum)
	{
		for (int i = 0; i < starnum; i++) {
			mStars[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Scans the role's items of type 2 and switches to the bought-state button when any item id
	/// equals data; no match leaves the buttons as Info set them.
	/// </summary>
	private void IsHave()
	{
    	List<ItemObject> TheItemList = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
		for(int i=0;i<TheItemList.Count;i++)
		{
			if (TheItemList[i].itemid == data)
			{
				mShopBtn.SetActive(false);
				mShopBtnOff.SetActive(true);
			}
		}
	}
	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		UIEventListener.Get(mIcon.gameObject).onClick = OpenInfo;
	}
	/// <summary>
	/// Clears the same two handlers that RisEventListener set; it reads mShopBtn and mIcon, so it
	/// must run before they are nulled.
	/// </summary>
	private void RemoveListener () {
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get(mIcon.gameObject).onClick = null;
	}
    private void ShopBtn(GameObject go)
    {
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        // GetCoin pays the coin price, shown as gold, and GetGold pays the gold price, shown as
        // diamond, matching the sprites chosen in Info.
        int numGold = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int numDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();
        
        // Both prices must fit. When only one is short, the matching branch below reports it; when
        // both are short, only the coin case is reported because it is tested first.
        if (shopdata.coin <= numGold && shopdata.gold <= numDiamond)
        {

            //纯绿版购买东西不需要再出现购买框
            if (GameConfig.GetGreenVersions() == GreenVersions.All)
            {
                string cardname = string.Empty;
                // The title suffix comes from the config table picked by the shop tab: 1 for hero,
                // 2 for equipment, 4 and 5 for prop. Any other tab leaves the suffix empty, and
                // each name gets an NGUI color tag prefix.
                if (shopdata.tab == 1)
                {
                    HeroData card = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
                    cardname = "[ffcc33]" + card.name;
                }
                else if (shopdata.tab == 2)
                {
                    EquitmentData equip = ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
                    cardname = "[ffcc33]" + equip.name;
                }
                else if (shopdata.tab == 4)
                {
                    PropData prop = (PropData) ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    cardname = "[ffcc33]" + prop.name;
                }
                else if (shopdata.tab == 5)
                {
                    PropData prop = (PropData) ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    cardname = "[ffcc33]" + prop.name;
                }
                else
                {

                }


                // The price text names one currency, chosen as in Info: the gold price with the
                // diamond word when coin is 0, otherwise the coin price with the gold word.
                string content = string.Format(TextItemManager.getInstance().GetText("huafei"), shopdata.coin == 0 ? shopdata.gold + TextItemManager.getInstance().GetText("diamond") : shopdata.coin + TextItemManager.getInstance().GetText("gold"));
                string title = string.Format(TextItemManager.getInstance().GetText("goumai"));
                title += cardname;

                // The box calls confirm on acceptance and the empty cancel otherwise; its content
                // and title are set before InitUI opens it.
                MsgBoxController.getInstance().SetContent(content, confirm, cancel,false);
                MsgBoxController.getInstance().SetShopsData(title, true);
                MsgBoxController.getInstance().InitUI();
            }
            else
            {
                // In any other green version the purchase completes at once, without a box.
                confirm();
            }
        }
        else if (shopdata.coin > numGold)
        {
            LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
        }
        else if (shopdata.gold > numDiamond)
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
        }

    }
    /// <summary>
    /// Completes a single-unit purchase: swaps the buttons to the bought state, subtracts both
    /// prices from the role, adds one item with id data, reports the buy, runs the task checks and
    /// plays the success sound. It does not recheck the balance, so callers must check it first, as
    /// ShopBtn does.
    /// </summary>
    private void confirm()
    {
        string content = TextItemManager.getInstance().GetText("Shoppingwin");
        MsgHintController.getInstance().ShopHint(content);
        mShopBtn.SetActive(false);
        mShopBtnOff.SetActive(true);
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopdata.coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(-shopdata.gold);
        ServiceManager.AddItem(data, 1);
		CSharpRoot.Instance.BuyItem(data.ToString() , 1 , 10.0f);
	    // Task checks run after AddItem, once for the normal goal type and once for type 7.
	    ServiceManager.CheckUserTask(GameGoalConfig.NOMAL_TYPE);
	    ServiceManager.CheckUserTask(7);
        ShopController.getInstance().PlayBuySuccessedSound();
    }
    private void coinshop()
    {
        LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
    }

    private void goldshop()
    {
        LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
    }
    /// <summary>
    /// No-op passed to the message box as its cancel callback.
    /// </summary>
    private void cancel()
    {

    }

	//点击打开装备详细界面
    private void OpenInfo(GameObject go)
    {
        // The type is set before the data, and InitUi opens the detail view last.
        EquitmentDetailController.getInstance().SetType(4);
        EquitmentDetailController.getInstance().SetData(data);
        EquitmentDetailController.getInstance().InitUi();
    }

	public override void OnDestroy()
	{
		// Cleanup runs only for spawned items; RemoveListener comes first because it dereferences
		// mShopBtn and mIcon, which are cleared after it.
		if (isSpawn)
		{
			RemoveListener ();
			mIcon = null;
			mName = null;
			mSalepic = null;
			mSalenum = null;
			mStars.Clear();
			mStars = null;
			mShopBtn = null;
		}
		base.OnDestroy ();

	}

}
