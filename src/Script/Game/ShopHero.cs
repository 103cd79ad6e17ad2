/*
 * Builds one hero card in a shop list and handles buying it. The static factory stores the hero id
 * in data. Init then finds the card's child widgets by path and fills them from the shop and hero
 * config entries for that id. It greys out the buy button when the main role already has an npc
 * with that id, and wires the click handlers. Clicking the buy button checks both prices against
 * the role's coin and gold, then asks for confirmation in a message box or buys at once via
 * confirm. Clicking the icon opens a hero detail view.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopHero : UIDragItem
{
    /// <summary>
    /// Config id of the hero on sale. It is the key into both the shop config and the hero config,
    /// and it is compared with the ids of the role's npcs.
    /// </summary>
    private int data;
    private UISprite mTopLbg;
    private UISprite mTopRbg;
    private UISprite mCenterbg;
    private UISprite mBtmLbg;
    private UISprite mBtmRbg;
    private UISprite mFightPic;
    private Transform mFights;
    /// <summary>
    /// Five digit sprites for the power value. Index 0 holds child "4" and index 4 holds child "0",
    /// so the array runs opposite to the child names.
    /// </summary>
    private UISprite[] mFight;
    private AsynTexture mIcon;
    private UILabel mName;
    private UISprite mSalepic;
    private UILabel mSalenum;
    private UISprite mNature;
    private List<GameObject> mStars;
    private GameObject mShopBtn;
    private GameObject mShopBtnOff;
    private GameObject mHot;

    public ShopHero()
    {

    }
    public static ShopHero CreateHeroItem(int _data,DragItemData _parameter)
    {
        // data is set before CreatDragItem because every config lookup in Init reads it, so it
        // must already hold the id whenever Init runs.
        ShopHero mShophero = new ShopHero();
        mShophero.data = _data;
        mShophero.CreatDragItem(_parameter);
        return mShophero;
    }

    public override void Init()
    {
        base.Init();
        mTopLbg = transform.FindChild("content/kuangbg/top/l").GetComponent<UISprite>();
        mTopRbg = transform.FindChild("content/kuangbg/top/r").GetComponent<UISprite>();
        mCenterbg = transform.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
        mBtmLbg = transform.FindChild("content/kuangbg/btm/l").GetComponent<UISprite>();
        mBtmRbg = transform.FindChild("content/kuangbg/btm/r").GetComponent<UISprite>();
        mFightPic = transform.FindChild("content/kuangbg/font").GetComponent<UISprite>();
        mIcon = transform.FindChild("content/head/icon").GetComponent<AsynTexture>();

        mName = transform.FindChild("content/kuangbg/name").GetComponent<UILabel>();
        mSalepic = transform.FindChild("content/btn/bg2").GetComponent<UISprite>();
        mSalenum = transform.FindChild("content/btn/goldnum").GetComponent<UILabel>();
        mNature = transform.FindChild("content/kuangbg/nature/nature").GetComponent<UISprite>();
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

        mFight = new UISprite[5];
        mFights = transform.FindChild("content/kuangbg/fightnum");
        mFight[0] = transform.FindChild("content/kuangbg/fightnum/4").GetComponent<UISprite>();
        mFight[1] = transform.FindChild("content/kuangbg/fightnum/3").GetComponent<UISprite>();
        mFight[2] = transform.FindChild("content/kuangbg/fightnum/2").GetComponent<UISprite>();
        mFight[3] = transform.FindChild("content/kuangbg/fightnum/1").GetComponent<UISprite>();
        mFight[4] = transform.FindChild("content/kuangbg/fightnum/0").GetComponent<UISprite>();
        // Resets the card to buyable with no hot badge. The hot flag and IsHave below may then
        // change these states.
        mShopBtn.SetActive(true);
        mShopBtnOff.SetActive(false);
        mHot.SetActive(false);

        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
        if (shopdata.hot == 1)
        {
            mHot.SetActive(true);
        }
        mIcon.ClearData();
        mIcon.SetData(herodata.shopicon, Vector3.one);
        mName.text = herodata.name;
        int fight = LHelp.GetHeroPower(herodata.attack,herodata.hp);
        // Shifts the digit group left 17 units for each digit fewer than five. A power of 1234 has
        // 4 digits, so blankDigits is 1 and the group moves 17 left; a six-digit power gives -1
        // and moves it 17 right. The shift adds to the current position, so each Init call moves
        // it again.
        int blankDigits = 5 - fight.ToString().Length;
        int offset = blankDigits * 17;
        mFights.localPosition = new Vector3(mFights.localPosition.x - offset, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(fight));
        mNature.spriteName = LHelp.GetNatualSpriteName(herodata.natural);
        // Comparing the coin price as text with "0" amounts to testing coin == 0. In that case the
        // card shows the diamond sprite with the gold price; otherwise it shows the gold sprite
        // with the coin price.
        if (shopdata.coin+string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopdata.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = shopdata.coin + string.Empty;
        }
        int Quality = herodata.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(Quality);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        // ShowStar indexes the six star objects, so quality must be between 0 and 6; a higher
        // value throws.
        ShowStar(Quality);

        // IsHave must run after the button reset above, so that an owned hero ends up with only
        // the off button visible.
        IsHave();
        RisEventListener();
    }

    /// <summary>
    /// First hides digit sprites from index 4 downward while their digit is 0, stopping at the
    /// first nonzero digit. Then it sets each still-active sprite to head plus its digit. For
    /// example, nums 1,2,3,0,0 hides sprites 4 and 3 and shows gj1, gj2, gj3 on the rest. A value
    /// of all zeros hides every sprite. This method only ever hides sprites and never shows them
    /// again. num.nums needs at least five entries that int.Parse accepts.
    /// </summary>
    public void SetFight(string head, NumHelp num)
    {
        for (int i = 4; i >= 0; --i)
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
        for (int i = 0; i <= 4; ++i)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];
            }
        }

    }
    /// <summary>
    /// Only turns stars on; stars past starnum keep whatever state they already had.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; ++i)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Checks every npc the main role owns; any npc whose id equals data switches the card to the
    /// off button. The loop keeps scanning after a match.
    /// </summary>
    private void IsHave()
    {
        List<NpcObject> npcs = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        for (int i = 0; i < npcs.Count; i++)
        {
            if (npcs[i].npcId == data)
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
    private void RemoveListener()
    {
        UIEventListener.Get(mShopBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }
    /// <summary>
    /// Cleanup runs only when isSpawn is set. RemoveListener reads mShopBtn and mIcon, so it has to
    /// run before those references are cleared.
    /// </summary>
    public override void OnDestroy()
    {
        if (isSpawn)
        {
            RemoveListener();
            mName = null;
            mSalepic = null;
            mSalenum = null;
            mStars.Clear();
            mStars = null;
            mNature = null;
            mShopBtn = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Reads the price and the role's balances at click time, not from Init. Both prices must be
    /// covered. On a shortfall the coin shortage is reported first, and the gold shortage only when
    /// coin is enough.
    /// </summary>
    private void ShopBtn(GameObject go)
    {
        ShopsData shopdata=ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int coins = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int golds = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if(shopdata.coin<=coins&&shopdata.gold<=golds)
        {
            // Only the GreenVersions.All setting shows a confirmation dialog; any other setting
            // buys at once. In the dialog the item name is prefixed with the NGUI colour tag
            // [ffcc33]. The name comes from a branch chosen by shop tab, and an unlisted tab
            // leaves it empty.
            if (GameConfig.GetGreenVersions() == GreenVersions.All)
            {
                string mConFirmText = string.Empty;
                if (shopdata.tab == 1)
                {
                    HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
                    mConFirmText = "[ffcc33]" + herodata.name;
                }
                else if (shopdata.tab == 2)
                {
                    EquitmentData equipmentdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
                    mConFirmText = "[ffcc33]" + equipmentdata.name;
                }
                else if (shopdata.tab == 4)
                {
                    PropData gemdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    mConFirmText = "[ffcc33]" + gemdata.name;
                }
                else if (shopdata.tab == 5)
                {
                    PropData propdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
                    mConFirmText = "[ffcc33]" + propdata.name;
                }
                else
                {
                }
                // The huafei text receives the price as a single argument: the gold amount with
                // the diamond text when coin is 0, otherwise the coin amount with the gold text.
                string mContent = string.Format(TextItemManager.getInstance().GetText("huafei"), shopdata.coin == 0 ? shopdata.gold + TextItemManager.getInstance().GetText("diamond") : shopdata.coin + TextItemManager.getInstance().GetText("gold"));
                string text = TextItemManager.getInstance().GetText("goumai");
                    text+= mConFirmText;
                MsgBoxController.getInstance().SetContent(mContent, confirm, cancel,false);
                MsgBoxController.getInstance().SetShopsData(text, true);
                MsgBoxController.getInstance().InitUI();
            }
            else
            {
                confirm();
            }
        }
        else
        {
            if (shopdata.coin>coins)
            {
                LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
            }
            else if (shopdata.gold>golds)
            {
                LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
            }
        }
    }
    /// <summary>
    /// Completes the purchase without rechecking balances, so it relies on ShopBtn having checked
    /// them. It subtracts both shop prices, one of which may be zero. It then switches to the off
    /// button, grants the npc for data and runs the user task check with 6.
    /// </summary>
    private void confirm()
    {
        string mStrText = TextItemManager.getInstance().GetText("Shoppingwin");
        MsgHintController.getInstance().ShopHint(mStrText);
        mShopBtn.SetActive(false);
        mShopBtnOff.SetActive(true);
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopdata.coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(-shopdata.gold);
        ShopController.getInstance().PlayBuySuccessedSound();
        ServiceManager.AddNPC(data);
        ServiceManager.CheckUserTask(6);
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
    /// Passed to the dialog as its cancel callback; cancelling leaves everything unchanged.
    /// </summary>
    private void cancel()
    {

    }

    /// <summary>
    /// Opens the hero detail view in mode 3 with a new NpcObject for data at level 1 and
    /// isFormation 0, rather than one taken from the role's npcs.
    /// </summary>
    private void OpenInfo(GameObject go)
    {
        NpcObject newNpc = new NpcObject();
        newNpc.npcId = data;
        newNpc.isFormation = 0;
        newNpc.level = 1;
            HeroDetailController.getInstance().SetType(3);
            HeroDetailController.getInstance().SetData(newNpc);
        HeroDetailController.getInstance().InitUi();
    }
}
