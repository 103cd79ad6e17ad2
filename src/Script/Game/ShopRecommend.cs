/*
 * Builds one recommended-item card in a shop list. The card can hold a hero, an equipment item, a
 * gem or a prop, chosen by the tab of the shop config entry for data. Init caches that entry in
 * shopsdata, resets the shared widgets and hands off to one of four fill methods. The tab also
 * decides which stat label, nature badge and power digits stay visible. Props open a quantity
 * dialog that calls propconfirm. Other tabs check both prices and go through a confirmation dialog
 * or straight to confirm, which charges the role and grants the item by tab. Clicking the icon
 * opens the detail view that matches the tab.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopRecommend : UIDragItem
{
    /// <summary>
    /// Config id shared by the shop config and, depending on tab, the hero or item config. It is
    /// compared with owned npc ids and owned item ids.
    /// </summary>
    private int data;
    private UISprite mTopLbg;
    private UISprite mTopRbg;
    private UISprite mCenterbg;
    private UISprite mBtmLbg;
    private UISprite mBtmRbg;

    /// <summary>
    /// mFightPic labels a hero's power. mFightPicAttack and mFightPicBlood are chosen by subtype
    /// for equipment and gems. Props hide all three.
    /// </summary>
    private UISprite mFightPic;
    private UISprite mFightPicAttack;
    private UISprite mFightPicBlood;
    private Transform mFights;
    /// <summary>
    /// Five digit sprites. Index 0 is child "4" and index 4 is child "0", the reverse of the child
    /// names.
    /// </summary>
    private UISprite[] mFight;
    private AsynTexture mIcon;
    private UILabel mName;
    private UISprite mSalepic;
    private UILabel mSalenum;
    private UISprite mNaturedi;
    private UISprite mNature;
    private List<GameObject> mStars;
    private GameObject mShopBtn;
    private GameObject mShopBtnOff;
    private GameObject mHot;
    /// <summary>
    /// Shop entry cached by Init. confirm and OpenInfo read it, so they depend on Init having run
    /// first. ShopBtn and propconfirm fetch their own copy instead.
    /// </summary>
    private ShopsData shopsdata;

    public ShopRecommend()
    {

    }
    public static ShopRecommend CreateRecommend(int _data,DragItemData _Parameter)
    {
        ShopRecommend mShopRecommend = new ShopRecommend();
        mShopRecommend.data = _data;
        // data is assigned before CreatDragItem because Init keys every lookup on it, so it must
        // be set whenever Init runs.
        mShopRecommend.CreatDragItem(_Parameter);
        return mShopRecommend;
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
        mFightPicAttack = transform.FindChild("content/kuangbg/font1").GetComponent<UISprite>();
        mFightPicBlood = transform.FindChild("content/kuangbg/font2").GetComponent<UISprite>();
        mIcon = transform.FindChild("content/head/icon").GetComponent<AsynTexture>();

        mName = transform.FindChild("content/kuangbg/name").GetComponent<UILabel>();
        mSalepic = transform.FindChild("content/btn/bg2").GetComponent<UISprite>();
        mSalenum = transform.FindChild("content/btn/goldnum").GetComponent<UILabel>();
        mNaturedi = transform.FindChild("content/kuangbg/nature").GetComponent<UISprite>();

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
        mShopBtn.SetActive(true);
        mShopBtnOff.SetActive(false);
        // The hot badge is set here from its own config lookup. EquipmentInfo sets it again from
        // shopsdata, which reads the same entry.
        mHot.SetActive(ConfigManager.Instance.ShopConfigClass.getShopsData(data).hot == 1);

        shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        // Tabs 1, 2, 4 and 5 each have a fill method. Any other tab leaves the card with only the
        // reset states above and the click listeners.
        if (shopsdata.tab == 1)//英雄
        {
            HeroInfo();
            mNaturedi.gameObject.SetActive(true);
            mNature.gameObject.SetActive(true);
        }
        else if (shopsdata.tab == 2)//装备
        {
            EquipmentInfo();
            mNaturedi.gameObject.SetActive(false);
            mNature.gameObject.SetActive(false);
        }
        else if (shopsdata.tab == 4)//宝石
        {
            GemInfo();
            mNaturedi.gameObject.SetActive(false);
            mNature.gameObject.SetActive(false);
        }
        else if (shopsdata.tab == 5)//道具类
        {
            PropInfo();
            mNaturedi.gameObject.SetActive(false);
            // Props show no number, so the hero label and the whole digit group are hidden as well
            // as the nature badge.
            mFightPic.gameObject.SetActive(false);
            mFights.gameObject.SetActive(false);
            mNature.gameObject.SetActive(false);
        }
        else{

        }
        RisEventListener();
    }

    /// <summary>
    /// Fills the card the same way a hero shop card is filled. Only the hero stat label stays
    /// visible, and power comes from attack and hp. It ends by greying the button if the role
    /// already owns the hero.
    /// </summary>
    private void HeroInfo()
    {
        mFightPic.gameObject.SetActive(true);
        mFightPicAttack.gameObject.SetActive(false);
        mFightPicBlood.gameObject.SetActive(false);
        HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
        mIcon.ClearData();
        mIcon.SetData(herodata.shopicon, Vector3.one);
        mName.text = herodata.name;
        int fight = LHelp.GetHeroPower(herodata.attack, herodata.hp);
        // Moves the digit group 17 units left for each missing digit below five. A power of 987
        // gives 2 blank digits and a 34 unit shift. The shift is added to the current position.
        int blankDigits = 5 - fight.ToString().Length;
        int offset = blankDigits * 17;
        mFights.localPosition = new Vector3(mFights.localPosition.x - offset, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(fight));
        mNature.spriteName = LHelp.GetNatualSpriteName(herodata.natural);
        // A coin price of 0, tested as text, means the card is priced in gold, shown with the
        // diamond sprite. Otherwise it is priced in coin, shown with the gold sprite.
        if (shopsdata.coin+string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopsdata.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = shopsdata.coin + string.Empty;
        }
        // Quality sets both the frame sprites and the star count; ShowStar needs it to be at most
        // 6.
        int Quality = herodata.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(Quality);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        ShowStar(Quality);
        IsHaveHero();
    }
    private void EquipmentInfo()
    {
        mFightPic.gameObject.SetActive(false);
        // GetItemData must return an EquitmentData here. The as cast yields null otherwise, and
        // the next field read throws.
        EquitmentData equipmentdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
        // Subtype 1 shows the attack label and subtype 2 the blood label. Any other subtype leaves
        // both labels as they were.
        if (equipmentdata.subtype == 1)
        {
            mFightPicAttack.gameObject.SetActive(true);
            mFightPicBlood.gameObject.SetActive(false);
        }
        else if (equipmentdata.subtype == 2)
        {
            mFightPicAttack.gameObject.SetActive(false);
            mFightPicBlood.gameObject.SetActive(true);
        }
        mIcon.ClearData();
        mIcon.SetData(equipmentdata.cardmode, Vector3.one);
        mName.text = equipmentdata.name; 
        // The first base property value is the displayed number, so baseprops must have at least
        // one entry. A value of 45 has 2 digits, so blankDigits is 3 and the group moves 51 units
        // left.
        int fight = equipmentdata.baseprops[0].PropValue;
        int blankDigits =5-fight.ToString().Length;
        int offset = blankDigits * 17;
        mFights.localPosition = new Vector3(mFights.localPosition.x - offset, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(fight));
        if (shopsdata.hot == 1)
        {
            mHot.SetActive(true);
        }
        if (shopsdata.coin + string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopsdata.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = shopsdata.coin + string.Empty;
        }
        int Quality = equipmentdata.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(Quality);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        ShowStar(Quality);
        // Greys the button when the role holds an item of type 2 with this id.
        IsHaveEquipment();
    }
    /// <summary>
    /// Gems use value as the displayed number and force the icon to 200 by 200. There is no
    /// ownership check, so the buy button stays active.
    /// </summary>
    private void GemInfo()
    {
        mFightPic.gameObject.SetActive(false);
        
        // A direct cast, so a non-PropData entry throws here.
        PropData gemdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
        // Subtypes 1 to 3 show the blood label; every other subtype shows the attack label.
        if(gemdata.subtype == 1 || gemdata.subtype == 2 || gemdata.subtype == 3) 
        {
            mFightPicBlood.gameObject.SetActive(true);
            mFightPicAttack.gameObject.SetActive(false);
        }
        else
        {
            mFightPicBlood.gameObject.SetActive(false);
            mFightPicAttack.gameObject.SetActive(true);
        }
       
        mIcon.ClearData();
        mIcon.SetData(gemdata.cardmode, Vector3.one);
        mIcon.GetComponent<UIWidget>().SetDimensions(200,200);
        mName.text = gemdata.name;
        int fight = gemdata.value;
        int blankDigits = 5 - fight.ToString().Length;
        int offset = blankDigits * 17;
        mFights.localPosition = new Vector3(mFights.localPosition.x - offset, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(fight));
        if (shopsdata.coin + string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopsdata.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = shopsdata.coin + string.Empty;
        }
        int Quality = gemdata.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(Quality);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(Quality);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(Quality);
        ShowStar(Quality);
    }
    /// <summary>
    /// Props fill only the icon, name, price and stars. The frame sprites keep their current names,
    /// and Init hides the digit group.
    /// </summary>
    private void PropInfo()
    {
        mFightPic.gameObject.SetActive(false);
        mFightPicAttack.gameObject.SetActive(false);
        mFightPicBlood.gameObject.SetActive(false);
        PropData gemdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data);

        mIcon.ClearData();
        mIcon.SetData(gemdata.cardmode, Vector3.one);
        mName.text = gemdata.name;
        if (shopsdata.coin + string.Empty == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopsdata.gold + string.Empty;
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = shopsdata.coin + string.Empty;
        }
        int Quality = gemdata.quality;
        ShowStar(Quality);
    }
    /// <summary>
    /// Only activates stars; those past starnum keep their earlier state. starnum above 6 runs past
    /// the six entries and throws.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; ++i)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides zero digits from index 4 downward until the first nonzero digit, then names each
    /// visible sprite head plus its digit. For example, nums 5,0,0,0,0 leaves only mFight[0]
    /// visible, as gj5. Power 0 hides all five. Sprites are never re-shown here.
    /// </summary>
    public void SetFight(string head, NumHelp num)
    {
  
        for(int i=4;i>=0;--i)
        {
            if(int.Parse(num.nums[i])==0)
            {
                mFight[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i <= 4;++i)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];
            }
        }

    }

    /// <summary>
    /// Any npc of the main role whose id equals data switches the card to the off button; the scan
    /// keeps going after a match.
    /// </summary>
    private void IsHaveHero()
    {
      List<NpcObject> npcs =  ServiceManager.ServiceScene.GetMainRole().GetNpcs();
      for (int i = 0; i < npcs.Count; i++)
      {
          if (npcs[i].npcId == data)
          {
              mShopBtn.SetActive(false);
              mShopBtnOff.SetActive(true);
          }
      }
    }
    /// <summary>
    /// Looks only at the role's items of type 2; a match on itemid switches to the off button.
    /// </summary>
    private void IsHaveEquipment()
    {
        List<ItemObject> items = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].itemid == data)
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
    /// Runs only when isSpawn is set. Listeners are removed before mShopBtn is cleared, because
    /// RemoveListener needs that reference.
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

    private void ShopBtn(GameObject go)
    {
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int coins = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int golds = ServiceManager.ServiceScene.GetMainRole().GetGold();
        // For props, only the gold price of one unit is checked before the quantity dialog opens.
        // The full cost is checked again in propconfirm once the quantity is known.
        if (shopdata.tab == 5)
        {
            if (shopdata.gold <= golds)
            {
                MsgBuyController.getInstance().SetContent(data, 0, propconfirm, cancel);
                MsgBuyController.getInstance().InitUI();
            }
            else
            {
                LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
            }
        }
        else
        {
            // Other tabs need both prices covered. On a shortfall, coin is reported before gold.
            if (shopdata.coin <= coins && shopdata.gold <= golds)
            {
                // Only GreenVersions.All asks for confirmation, showing the coloured item name
                // picked by tab; any other setting calls confirm directly.
                if (GameConfig.GetGreenVersions() == GreenVersions.All)
                {
                    string mConFirmText = string.Empty;
                    if (shopdata.tab == 1)
                    {
                        HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data);
                        mConFirmText = "[ffcc33]"+herodata.name;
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
                    // The price argument is the gold amount with the diamond text when coin is 0,
                    // otherwise the coin amount with the gold text.
                    string mContent = string.Format(TextItemManager.getInstance().GetText("huafei"), shopdata.coin == 0 ? shopdata.gold + TextItemManager.getInstance().GetText("diamond") : shopdata.coin + TextItemManager.getInstance().GetText("gold"));
                    string text = TextItemManager.getInstance().GetText("goumai");
                    text += mConFirmText;
                    MsgBoxController.getInstance().SetContent(mContent, confirm, cancel, false);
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
                if (shopdata.coin > coins)
                {
                    LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
                }
                else if (shopdata.gold > golds)
                {
                    LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
                }
            }
        }
      
    }
    /// <summary>
    /// Runs from the dialog or directly from ShopBtn, branching on the cached shopsdata tab without
    /// rechecking balances. Tab 1 grants the hero as an npc and runs task check 6. Tab 2 adds one
    /// item, reports it through CSharpRoot.BuyItem and runs task checks NOMAL_TYPE and 7. Tab 4
    /// does the same as tab 2 without task 7 and leaves the buy button active, so a gem can be
    /// bought again. Any other tab does nothing.
    /// </summary>
    private void confirm()
    {
        if (shopsdata.tab == 1)
        {
            string mStrText = TextItemManager.getInstance().GetText("Shoppingwin");
            MsgHintController.getInstance().ShopHint(mStrText);
            mShopBtn.SetActive(false);
            mShopBtnOff.SetActive(true);

            ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopsdata.coin);
            ServiceManager.ServiceScene.GetMainRole().AddGold(-shopsdata.gold);
            ShopController.getInstance().PlayBuySuccessedSound();
            ServiceManager.AddNPC(data);
            ServiceManager.CheckUserTask(6);
        }
        else if (shopsdata.tab == 2)
        {
            string mStrText = TextItemManager.getInstance().GetText("Shoppingwin");
            MsgHintController.getInstance().ShopHint(mStrText);
            mShopBtn.SetActive(false);
            mShopBtnOff.SetActive(true);
            // Reloads the entry before charging, so the price charged is the one the config holds
            // now.
            shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
            ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopsdata.coin);
            ServiceManager.ServiceScene.GetMainRole().AddGold(-shopsdata.gold);
            ServiceManager.AddItem(data, 1);
            CSharpRoot.Instance.BuyItem(data.ToString(), 1, 10);
            ServiceManager.CheckUserTask(GameGoalConfig.NOMAL_TYPE);
            ServiceManager.CheckUserTask(7);
            ShopController.getInstance().PlayBuySuccessedSound();
        }
        else if (shopsdata.tab == 4)
        {
            string mStrText = TextItemManager.getInstance().GetText("Shoppingwin");
            MsgHintController.getInstance().ShopHint(mStrText);
            shopsdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
            ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopsdata.coin);
            ServiceManager.ServiceScene.GetMainRole().AddGold(-shopsdata.gold);
            ServiceManager.AddItem(data, 1);
            CSharpRoot.Instance.BuyItem(data.ToString(), 1, 10);
            ServiceManager.CheckUserTask(GameGoalConfig.NOMAL_TYPE);
            ShopController.getInstance().PlayBuySuccessedSound();
        }
    }
    /// <summary>
    /// Callback from the quantity dialog. The id argument is overwritten with data, so the item
    /// bought is always this card's. Unit prices are multiplied by num and checked against both
    /// balances; with coin 0, gold 15 and num 4 the cost is 60 gold. Any shortfall is reported as a
    /// diamond shortage. On success it charges the role, adds num items and plays the sound.
    /// </summary>
    private void propconfirm(int id,int num)
    {
        id = data;
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int coins = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int golds = ServiceManager.ServiceScene.GetMainRole().GetGold();
        int costcoin = shopdata.coin * num; 
        int costgold = shopdata.gold * num;
        if (costcoin <= coins && costgold <= golds)
        {
            string mStrText = TextItemManager.getInstance().GetText("Shoppingwin");
            MsgHintController.getInstance().ShopHint(mStrText);
            ServiceManager.ServiceScene.GetMainRole().AddCoin(-costcoin);
            ServiceManager.ServiceScene.GetMainRole().AddGold(-costgold);
            ServiceManager.AddItem(id, num);
            CSharpRoot.Instance.BuyItem(id.ToString(), 1, 10);
            ShopController.getInstance().PlayBuySuccessedSound();
        }
        else
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
        }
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
    /// Cancel callback for both dialogs; cancelling changes nothing.
    /// </summary>
    private void cancel()
    {

    }

    /// <summary>
    /// Opens the detail view for the card's tab, passing the raw id data. Heroes and equipment open
    /// in mode 4, and gems open the prop view in mode 1. Props on tab 5 and any other tab open
    /// nothing.
    /// </summary>
    private void OpenInfo(GameObject go)
    {
        if (shopsdata.tab == 1)
        {
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(data);
            HeroDetailController.getInstance().InitUi();
        }
        else if (shopsdata.tab == 2)
        {
            EquitmentDetailController.getInstance().SetType(4);
            EquitmentDetailController.getInstance().SetData(data);
            EquitmentDetailController.getInstance().InitUi();
        }  
        else if (shopsdata.tab == 4)
        {
            PropDetailController.getInstance().SetType(1);
            PropDetailController.getInstance().SetData(data);
            PropDetailController.getInstance().InitUi();
        }
    }
}
