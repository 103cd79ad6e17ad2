/*
 * Shows one shop entry for a prop item and handles buying it. CreateGemItem stores the config id
 * in data before calling CreatDragItem. Init finds the child widgets and then calls Info, which
 * fills them from the shop and item configs. Only after that does it wire the click handlers. The
 * buy button compares the role's coin and gold with the price. It then either opens a confirmation
 * box whose confirm callback does the purchase, or buys at once. Clicking the icon opens the prop
 * detail view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝物商店道具
/// </summary>
public class ShopGem : UIDragItem
{
    /// <summary>
    /// Config id used as the key for the shop lookup, the item lookup and the purchase itself.
    /// </summary>
    int data;
    UISprite mTopLbg;
    UISprite mTopRbg;
    UISprite mCenterbg;
    UISprite mBtmLbg;
    UISprite mBtmRbg;

    UISprite mFightPic;
    UISprite mFightPicAttack;
    UISprite mFightPicBlood;

    Transform mFights;

    /// <summary>
    /// Five digit sprites in reverse child order: index 0 is child "4" and index 4 is child "0".
    /// </summary>
    UISprite[] mFight;

    AsynTexture mIcon;
    UILabel mName;
    UISprite mSalepic;
    UILabel mSalenum;

    List<GameObject> mStars;

    GameObject mShopBtn;
    GameObject mHot;

    /// <summary>
    /// The id is set before CreatDragItem, because Info and the click handlers read data to look up
    /// the configs.
    /// </summary>
    public static ShopGem CreateGemItem(int _data, DragItemData _parameter)
    {
        ShopGem _item = new ShopGem();
        _item.data = _data;
        _item.CreatDragItem(_parameter);
        return _item; 
    }

    /// <summary>
    /// Order matters here: every widget field must be assigned before Info writes to them, and
    /// before RisEventListener reads mShopBtn and mIcon.
    /// </summary>
    public override void Init()
    {
        base.Init();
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
        mStars = new List<GameObject>();
        mStars.Add(transform.FindChild("content/stars/star1").gameObject);
        mStars.Add(transform.FindChild("content/stars/star2").gameObject);
        mStars.Add(transform.FindChild("content/stars/star3").gameObject);
        mStars.Add(transform.FindChild("content/stars/star4").gameObject);
        mStars.Add(transform.FindChild("content/stars/star5").gameObject);
        mStars.Add(transform.FindChild("content/stars/star6").gameObject);

        mFight = new UISprite[5];
        mFights = transform.FindChild("content/kuangbg/fightnum");
        mFight[0] = transform.FindChild("content/kuangbg/fightnum/4").GetComponent<UISprite>();
        mFight[1] = transform.FindChild("content/kuangbg/fightnum/3").GetComponent<UISprite>();
        mFight[2] = transform.FindChild("content/kuangbg/fightnum/2").GetComponent<UISprite>();
        mFight[3] = transform.FindChild("content/kuangbg/fightnum/1").GetComponent<UISprite>();
        mFight[4] = transform.FindChild("content/kuangbg/fightnum/0").GetComponent<UISprite>();
        mHot = transform.FindChild("content/hot").gameObject;
        // Info toggles only font1 and font2, so the plain font sprite stays hidden. mHot starts
        // hidden and is shown only for hot shop entries.
        mFightPic.gameObject.SetActive(false);
        mHot.SetActive(false);

        Info();
        
        RisEventListener();
    }

    /// <summary>
    /// 显示信息
    /// </summary>
    public void Info()
    {
        // Both lookups use the same id. The cast throws InvalidCastException unless the item
        // config entry is a PropData.
        ShopsData mShops = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        PropData mProp = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
        mIcon.ClearData();
        mIcon.SetData(mProp.cardmode, Vector3.one);
        mName.text = mProp.name;
        // Subtypes 1, 2 and 3 show the mFightPicAttack sprite; every other subtype shows
        // mFightPicBlood.
        if (mProp.subtype == 1 || mProp.subtype == 2 || mProp.subtype == 3)
        {
			mFightPicBlood.gameObject.SetActive(false);
			mFightPicAttack.gameObject.SetActive(true);
        }
        else
        {
            mFightPicBlood.gameObject.SetActive(true);
            mFightPicAttack.gameObject.SetActive(false);
        }

        // mHot is only ever switched on here, never back off.
        if (mShops.hot == 1)
        {
            mHot.SetActive(true);
        }

        // The string comparison is the same as coin == 0. A zero coin price displays the gold
        // price with the "diamond" sprite; otherwise the coin price is displayed with the "gold"
        // sprite.
        if (mShops.coin + string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = mShops.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = mShops.coin + string.Empty;
        }

        int _value = mProp.value;
        // The digit group shifts left 17 units for each digit under five. For example, value 350
        // gives blankDigits 2, so offset is 34. A value with more than five digits makes offset
        // negative and shifts the group right. Because the shift is taken from the current x,
        // every Info call moves the group again.
        int blankDigits = 5 - _value.ToString().Length;
        int offset = 17 * blankDigits;
        mFights.localPosition = new Vector3(mFights.localPosition.x - offset, mFights.localPosition.y, mFights.localPosition.z);

        // SetFight reads entries 0 to 4 of the parsed digits and prefixes each with "gj".
        SetFight("gj", LabelHelp.ParseNum(_value));

        int _quality = mProp.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(_quality);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(_quality);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(_quality);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(_quality);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(_quality);

        ShowStar(_quality);
    }

    public void SetFight(string head, NumHelp num)
    {
        // Hides digit sprites from index 4 downward while their digit is 0 and stops at the first
        // non-zero digit. For example, digits {"3","5","0","0","0"} hide indices 4, 3 and 2. An
        // all-zero value hides all five. int.Parse throws on a non-numeric entry.
        for (int i = 4; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mFight[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }

        // Only sprites still active get a name, so the example above sets index 0 to "gj3" and
        // index 1 to "gj5". Hidden sprites are never re-activated here.
        for (int i = 0; i <= 4; i++)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];
            }

        }
    }

    /// <summary>
    /// 显示星级
    /// </summary>
    /// <param name="starnum"></param>
    private void ShowStar(int starnum)
    {
        // Activates the first starnum stars, so quality must be between 0 and 6. Anything above 6
        // indexes past the six-entry list and throws. Stars are never deactivated here.
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }


    void RisEventListener()
    {
        // The handlers are assigned rather than added, so they replace any earlier onClick
        // delegates on these objects.
        UIEventListener.Get(mShopBtn).onClick = ShopBtn;
        UIEventListener.Get(mIcon.gameObject).onClick = OpenInfo;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mShopBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    /// <summary>
    /// 买东西的按钮
    /// </summary>
    /// <param name="go"></param>
    void ShopBtn(GameObject go)
    {
        // A price can have both a coin and a gold part, and both must be affordable. Coin shortage
        // is checked before gold shortage, so a role short of both gets only the coin message.
        ShopsData mShops = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if (mShops.coin <= coin && mShops.gold <= gold)
        {
            // Only GreenVersions.All shows the confirmation box; every other setting buys
            // immediately through confirm.
            if (GameConfig.GetGreenVersions() == GreenVersions.All)
            {
                string name = string.Empty;
                // tab picks the config that supplies the name. Tabs 4 and 5 read the same prop
                // data, and any other tab leaves the name empty. For tab 2, the 'as' cast yields
                // null for a non-equipment item, and reading name then throws.
                if (mShops.tab == 1)
                {
                    HeroData mUnit = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
                    // The bracketed hex prefix is an NGUI label colour tag.
                    name = "[ffcc33]" + mUnit.name;
                }
                else if (mShops.tab == 2)
                {
                    EquitmentData mEquit = ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
                    name = "[ffcc33]" + mEquit.name;
                }
                else if (mShops.tab == 4)
                {
                    PropData mProp = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    name = "[ffcc33]" + mProp.name;
                }
                else if (mShops.tab == 5)
                {
                    PropData mProp = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    name = "[ffcc33]" + mProp.name;
                }
                else
                { }

                // Uses the same rule as Info to show the price: gold with the diamond text when
                // the coin price is 0, otherwise coin with the gold text.
                string mContent = string.Format(TextItemManager.getInstance().GetText("huafei"), mShops.coin == 0 ? mShops.gold + TextItemManager.getInstance().GetText("diamond") : mShops.coin + TextItemManager.getInstance().GetText("gold"));
                string mShopname = string.Format(TextItemManager.getInstance().GetText("goumai"));
                mShopname += name;
                // confirm and cancel are passed as the box callbacks, so the purchase happens only
                // when the player confirms.
                MsgBoxController.getInstance().SetContent(mContent, confirm, cancel, false);
                MsgBoxController.getInstance().SetShopsData(mShopname, true);
                MsgBoxController.getInstance().InitUI();
            }
            else {
                confirm();
            }
           
        }
        else if (mShops.coin > coin)
        {
            LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
        }
        else if (mShops.gold > gold)
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
        }
    }

    /// <summary>
    /// Shows the success hint, then subtracts both price parts by adding their negatives. It grants
    /// one unit of the item, reports the purchase with quantity 1, rechecks tasks and plays the buy
    /// sound.
    /// </summary>
    void confirm()
    {
        string mText = TextItemManager.getInstance().GetText("Shoppingwin");
        MsgHintController.getInstance().ShopHint(mText);
        ShopsData mShops = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        ServiceManager.ServiceScene.GetMainRole().AddCoin(-mShops.coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(-mShops.gold);
        ServiceManager.AddItem(data, 1);
        CSharpRoot.Instance.BuyItem(data.ToString(), 1, 10);
        ServiceManager.CheckUserTask(GameGoalConfig.NOMAL_TYPE);
        ShopController.getInstance().PlayBuySuccessedSound();
    }

    void coinshop()
    {
        LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
    }

    void goldshop()
    {
        LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
    }

    /// <summary>
    /// Empty callback for the message box, so cancelling leaves the role unchanged.
    /// </summary>
    void cancel()
    {
        
    }
    
    //打开详情界面
    private void OpenInfo(GameObject go)
    {
        // SetType and SetData must precede InitUi so the detail view is built for this shop item.
        PropDetailController.getInstance().SetType(EnumPropState.SHOPS);
        PropDetailController.getInstance().SetData(data);
        PropDetailController.getInstance().InitUi();
    }

    public override void OnDestroy()
    {
        // References are released only when isSpawn is true; base.OnDestroy runs in every case.
        if (isSpawn)
        {
            RemoveListener();
            mIcon = null;
            
            mName = null;
            mSalepic = null;
            mSalenum = null;
            mStars.Clear();
            mStars = null;
            mShopBtn = null;

        }
        base.OnDestroy();
    }
}
