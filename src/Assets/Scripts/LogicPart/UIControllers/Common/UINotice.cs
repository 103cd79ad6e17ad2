using System;
using System.Collections.Generic;
using LotteryData;

public class UINotice : UIBase
{
    private UnityEngine.GameObject mBtns;
    private UnityEngine.GameObject mbuyBtn;//购买按钮//
    private UnityEngine.GameObject mTreasureBtn;//领取按钮//
    private  UnityEngine.GameObject mClose;

    private UILabel mLabelTitle;
    private UILabel mLabelContent;
    private UILabel mLabelCopyRight;

    /// <summary>
    /// Holds the notice icon and the three reward slots, whose children are named "0", "1" and "2".
    /// </summary>
    private UnityEngine.Transform mType1;           // 类型1
    private AsynTexture mType1Icon;
    private UITexture mType1Icon1;
    /// <summary>
    /// Parsed from the items of charge entry 1025. Only the first three entries are shown.
    /// </summary>
    private List<CarbonReward> mGifts;

     private UnityEngine.Transform mTreasureBox;//宝箱//
     private UISprite mTreasureBox1;//宝箱//
     private UILabel mTreasureLabel1;
     private UISprite mTreasureBox2;//宝箱//
     private UILabel mTreasureLabel2;
     private UISprite mTreasureBox3;//宝箱//
     private UILabel mTreasureLabel3;
     private UISprite mTreasureLineOn;//覆盖线//
     private UISprite mTreasureLineOff;//进度线//
     private UISprite mTreasureBtnSprite;

     private UILabel mTreasureBtnLabel;
     private UILabel mTreasureProportion;//进度//
     private UILabel mdescr;//描述



     /// <summary>
     /// mLineOnWidth holds the cash value last given to SetIntegralLabel, not a pixel width.
     /// mLineOffWidth is the full pixel width of the background line. The two are compared
     /// directly.
     /// </summary>
     private int mLineOnWidth;
     private int mLineOffWidth;

     /// <summary>
     /// Filled only when the notice parameter has type "1".
     /// </summary>
     private int mChargeId;
     private string mItemId = string.Empty;

      
     
    public UINotice() : base() 
    {
       
    }

    public override void OnInit() {  
        base.OnInit();
        InitUI();  
    }

    /// <summary>
    /// NoticeType must run after the default icon is set so that it can replace it, and after mBtns
    /// is found because it may hide that row.
    /// </summary>
    void InitUI() 
    {
        
        mbuyBtn = this.transform.FindChild("content/CC/btns/buyBtn").gameObject;
        mClose = this.transform.FindChild("content/CC/btnclose").gameObject;
        mBtns = this.transform.FindChild("content/CC/btns").gameObject;

        mLabelTitle = this.transform.FindChild("content/CC/GameObject/LabelTitle").GetComponent<UILabel>();
        mLabelContent = this.transform.FindChild("content/CC/GameObject/LabelContent").GetComponent<UILabel>();
        mLabelCopyRight = this.transform.FindChild("content/CC/GameObject/LabelCopyRight").GetComponent<UILabel>();
        mType1 = this.transform.FindChild("content/CC/type1");
        mdescr = this.transform.FindChild("content/CC/btns/treasurebox/bg 1/descr").GetComponent<UILabel>();

        mType1Icon = transform.FindChild("content/CC/type1/head/icon").GetComponent<AsynTexture>();       // 2D图标  
        mType1Icon1 = transform.FindChild("content/CC/type1/head/icon").GetComponent<UITexture>();
        // This default suit icon stays on screen unless the notice parameter supplies another one.
        string iconId = "force/modelicons/suit/suit1";
        mType1Icon1.MakePixelPerfect();  
        mType1Icon.SetData(iconId, UnityEngine.Vector3.one);


        mTreasureBox = transform.FindChild("content/CC/btns/treasurebox");//宝箱//
        mTreasureBox1 = mTreasureBox.FindChild("box1").GetComponent<UISprite>();
        mTreasureLabel1 = mTreasureBox.FindChild("box1Label").GetComponent<UILabel>();
        // These labels show the same thresholds that OnClickGet and TreasureSprite test.
        // isShowTreasureBoxN later replaces a label with the claimed text.
        mTreasureLabel1.text = "50";
        mTreasureBox2 = mTreasureBox.FindChild("box2").GetComponent<UISprite>();
        mTreasureLabel2 = mTreasureBox.FindChild("box2Label").GetComponent<UILabel>();
        mTreasureLabel2.text = "100";
        mTreasureBox3 = mTreasureBox.FindChild("box3").GetComponent<UISprite>();
        mTreasureLabel3 = mTreasureBox.FindChild("box3Label").GetComponent<UILabel>();
        mTreasureLabel3.text = "150";
        mTreasureBtn = mTreasureBox.FindChild("getBtn").gameObject;
        mTreasureBtnSprite = mTreasureBox.FindChild("getBtn/Sprite").GetComponent<UISprite>();
        mTreasureBtnLabel = mTreasureBox.FindChild("getBtn/Label").GetComponent<UILabel>();
        mTreasureLineOn = mTreasureBox.FindChild("line/lineon").GetComponent<UISprite>();
        mTreasureLineOff = mTreasureBox.FindChild("line/lineoff").GetComponent<UISprite>();
        mTreasureProportion = mTreasureBox.FindChild("Label 2").GetComponent<UILabel>();
        

        mdescr.text = TextItemManager.getInstance().GetText("noticeDesrc");

        NoticeType();
        ChargeData chargeCfg = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1025);
        mGifts = new List<CarbonReward>();

        // The items string holds entries separated by ';', each "type,id,num". For example,
        // "1,2001,1;2,3005,1" yields two rewards. Every entry must have three integer fields, or
        // the parse throws and the rest of InitUI does not run.
        string strGifts = chargeCfg.items;
        string[] aryGifts = strGifts.Split(';');

        foreach (string gift in aryGifts) 
        {
            CarbonReward data = new CarbonReward();
            string[] oneGift = gift.Split(',');
            data.type = int.Parse(oneGift[0]);
            data.id = int.Parse(oneGift[1]);
            data.num = int.Parse(oneGift[2]);
            mGifts.Add(data);
        }



        // Needs at least three parsed gifts and slot children "0" to "2"; otherwise the lookup or
        // the list index throws.
        for (int i = 0; i < 3; i++) 
        {
            UnityEngine.Transform pTrans = mType1.transform.FindChild(i.ToString());
            AsynTexture pPic = pTrans.transform.FindChild("headpic").GetComponent<AsynTexture>();
            UISprite pBg = pTrans.transform.FindChild("kuang").GetComponent<UISprite>();
            UISprite pBack = pTrans.transform.FindChild("back").GetComponent<UISprite>();
            CarbonReward pData = mGifts[i];

            

            // Only item and fighter rewards get a quality frame, a back and an icon. Other reward
            // types keep the slot as the prefab left it.
            if (pData.type == (int)EResourceType.rtItem) 
            {
                ItemsData pItemCfg = ConfigManager.Instance.ItemsConfigClass.GetItemData(pData.id);
                pBg.spriteName = LHelp.GetFrameSpriteNameByQuality(pItemCfg.quality);
                pBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(pItemCfg.quality);
                pPic.SetData(pItemCfg.icon, UnityEngine.Vector3.one);
               
            }
            else if (pData.type == (int)EResourceType.rtFighter) 
            {
                HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(pData.id);
                pBg.spriteName = LHelp.GetFrameSpriteNameByQuality(heroData.quality);
                pBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(heroData.quality);
                pPic.SetData(heroData.icon, UnityEngine.Vector3.one);
            }
        }

        
        string title = GameConfig.GetNoticeTitle();
        string content = GameConfig.GetNoticeContent();
        string copyright = GameConfig.GetNoticeCopyRight();
        if (title == string.Empty) 
        {
            title = TextItemManager.getInstance().GetText("notice_title");
            content = TextItemManager.getInstance().GetText("notice_content");
            copyright = TextItemManager.getInstance().GetText("notice_copyright");
        }

        mLabelTitle.text = title;
        mLabelContent.text = content;
        mLabelCopyRight.text = copyright;

        // The progress bar is reset to zero width before SetIntegralLabel sizes it from the
        // current cash.
        mLineOffWidth = mTreasureLineOff.width;
        mTreasureLineOn.width = 0;
        mLineOnWidth = 0;
        SetIntegralLabel((int)ServiceManager.ServiceScene.GetMainRole().GetUserCash());
        // All hides the buy button and shows the reward panel at a fixed position. Macao and
        // RENBENEX show the buy button with different label keys. Any other version leaves the
        // prefab state.
        switch (GameConfig.GetGreenVersions())
        {
            case GreenVersions.All: this.transform.FindChild("content/CC/btns/buyBtn").gameObject.SetActive(false);
                    this.transform.FindChild("content/CC/type1").gameObject.SetActive(true);
                    this.transform.FindChild("content/CC/type1").transform.localPosition = new UnityEngine.Vector3(57,-10,0);
                    break;
            case GreenVersions.Macao: this.transform.FindChild("content/CC/btns/buyBtn").gameObject.SetActive(true);
                    this.transform.FindChild("content/CC/btns/buyBtn/Label").GetComponent<UILabel>().text = TextItemManager.getInstance().GetText("goumai");
                    break;
            case GreenVersions.RENBENEX: this.transform.FindChild("content/CC/btns/buyBtn").gameObject.SetActive(true);
                    this.transform.FindChild("content/CC/btns/buyBtn/Label").GetComponent<UILabel>().text = TextItemManager.getInstance().GetText("lingqu");
                    break;
        }
        
        RigEventListener();

        // When the gift-shop check for entry "1025" with count 1 returns false, the buy button
        // stops taking clicks and its background is tinted opaque black.
        if (!(ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount((1025) + string.Empty, 1)))
        {
                this.transform.FindChild("content/CC/btns/buyBtn").GetComponent<UnityEngine.BoxCollider>().enabled = false; 
                this.transform.FindChild("content/CC/btns/buyBtn/Background").GetComponent<UISprite>().color = new UnityEngine.Color32(0,0,0,(255));      
        }

    }

    /// <summary>
    /// The parameter has the form "type_icon[_chargeId[_itemId]]". For example, "1_iconpath_1025_7"
    /// sets the icon to "iconpath", mChargeId to 1025 and mItemId to "7". Type "0" also hides the
    /// button row. Type "1" needs a third field. An empty parameter or any other type changes
    /// nothing.
    /// </summary>
    private void NoticeType()
    {
        string notice = GameConfig.GetNoticeParam();
        if (notice != string.Empty)
        {
            string[] noticeParam = notice.Split('_');
            if (noticeParam[0] == "0")
            {
                mBtns.SetActive(false);
                mType1Icon.ClearData();
                mType1Icon.SetData(noticeParam[1], UnityEngine.Vector3.one);
            }
            else if (noticeParam[0] == "1")
            {
                mType1Icon.ClearData();
                mType1Icon.SetData(noticeParam[1], UnityEngine.Vector3.one);
                mChargeId = int.Parse(noticeParam[2]);
                if (noticeParam.Length > 3)
                {
                    mItemId = noticeParam[3];
                }
            }
        }
    }

    void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mbuyBtn).onClick = OnClickbuy;
        UIEventListener.Get(mTreasureBtn).onClick = OnClickGet;
        // The three box handlers have empty bodies, so clicking a box has no effect.
        UIEventListener.Get(mTreasureBox1.gameObject).onClick = OnClickBox1;
        UIEventListener.Get(mTreasureBox2.gameObject).onClick = OnClickBox2;
        UIEventListener.Get(mTreasureBox3.gameObject).onClick = OnClickBox3;
    }

    /// <summary>
    /// Id is set before InitUi so that the gifts screen opens for entry 1025, the same one
    /// previewed here. OnClickClose also calls this with a null object.
    /// </summary>
    private void OnClickbuy(UnityEngine.GameObject go)
    {
        HolidaygiftsController.getInstance().Id = 1025;
        HolidaygiftsController.getInstance().InitUi();
        UIManager.CloseUI("force/ui/noticeui/noticeui");
    }

    /// <summary>
    /// The button is disabled and blacked out first, so repeat clicks are blocked while rewards are
    /// granted. Cash from 50 to 99 grants tier 50, from 100 to 149 grants tiers 50 and 100, and 150
    /// or more grants all three. Each GetRewardN skips a tier already claimed. With cash 120 and
    /// index 50, GetReward50 is skipped (50 is not below 50) and GetReward100 runs. Below 50,
    /// nothing is granted, but the gifts screen still opens and this one closes.
    /// </summary>
    private void OnClickGet(UnityEngine.GameObject go)
    {
        mTreasureBtnSprite.color = new UnityEngine.Color(0,0,0,(255));
        TreasureBtnBoxOff();
        int userNum = (int)ServiceManager.ServiceScene.GetMainRole().GetUserCash();
        if (userNum >= 50 && userNum < 100)
        {
            this.isShowTreasureBox1(true);
            this.isShowTreasureBox2(false);
            this.isShowTreasureBox3(false);
            GetReward50();
        }
        else if (userNum >= 100 && userNum < 150)
        {

            this.isShowTreasureBox1(true);
            this.isShowTreasureBox2(true);
            this.isShowTreasureBox3(false);
            GetReward50();
            GetReward100();
        }
        else if (userNum >= 150) 
        {
            this.isShowTreasureBox1(true);
            this.isShowTreasureBox2(true);
            this.isShowTreasureBox3(true);
            GetReward50();
            GetReward100();
            GetReward150();
        }

        HolidaygiftsController.getInstance().InitUi();
        UIManager.CloseUI("force/ui/noticeui/noticeui");
    }

    /// <summary>
    /// AddTaskTreasure runs before the grant, so the tier is marked claimed first. Because it
    /// raises the index to exactly 50, the following GetReward100 still sees 50, which is below
    /// 100, and runs too. Every tier reads the rewards of charge entry 1026.
    /// </summary>
    private void GetReward50() 
    {
        List<CarbonReward> rewards = new List<CarbonReward>();
        if ((ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex()) < 50)
        {
            this.AddTaskTreasure(50);
            ChargeData chargeCfg = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1026);


            string strGifts = chargeCfg.items;
            string[] aryGifts = strGifts.Split(';');

            foreach (string gift in aryGifts)
            {
                CarbonReward data = new CarbonReward();
                string[] oneGift = gift.Split(',');
                data.type = int.Parse(oneGift[0]);
                data.id = int.Parse(oneGift[1]);
                data.num = int.Parse(oneGift[2]);
                rewards.Add(data);
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                this.GetReward(rewards[i], i);
            }
        }
    }

    /// <summary>
    /// Same flow as GetReward50 for the 100 tier. After it the index is 100, which lets
    /// GetReward150 pass its own check.
    /// </summary>
    private void GetReward100()
    {
        List<CarbonReward> rewards = new List<CarbonReward>();
        if ((ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex()) < 100)
        {
            this.AddTaskTreasure(100);
            ChargeData chargeCfg = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1026);
            string strGifts = chargeCfg.items;
            string[] aryGifts = strGifts.Split(';');

            foreach (string gift in aryGifts)
            {
                CarbonReward data = new CarbonReward();
                string[] oneGift = gift.Split(',');
                data.type = int.Parse(oneGift[0]);
                data.id = int.Parse(oneGift[1]);
                data.num = int.Parse(oneGift[2]);
                rewards.Add(data);
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                this.GetReward(rewards[i], i);
            }
        }
    }

    /// <summary>
    /// Same flow for the 150 tier. Once it runs, the index reaches 150 and every tier counts as
    /// claimed.
    /// </summary>
    private void GetReward150()
    {
        List<CarbonReward> rewards = new List<CarbonReward>();
        if ((ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex()) < 150)
        {
            this.AddTaskTreasure(150);
            ChargeData chargeCfg = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1026);
            string strGifts = chargeCfg.items;
            string[] aryGifts = strGifts.Split(';');

            foreach (string gift in aryGifts)
            {
                CarbonReward data = new CarbonReward();
                string[] oneGift = gift.Split(',');
                data.type = int.Parse(oneGift[0]);
                data.id = int.Parse(oneGift[1]);
                data.num = int.Parse(oneGift[2]);
                rewards.Add(data);
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                this.GetReward(rewards[i], i);
            }
        }
    }

    /// <summary>
    /// Grants one reward through ServiceManager, builds its display text and schedules a hint 0.4 s
    /// × _index later, so indexes 0, 1 and 2 appear at 0, 0.4 and 0.8 s. _index restarts at 0 for
    /// each tier, so hints from different tiers can share a delay. An unknown type grants nothing
    /// and formats the hint with an empty string.
    /// </summary>
    private void GetReward(CarbonReward reward, int _index)
    {

        string getStr = string.Empty;

        if (reward.type == (int)EResourceType.rtCoin)
        {
            ServiceManager.AddCoin(reward.num);
            getStr = string.Format(TextItemManager.getInstance().GetText("coin_formation"), reward.num); 
        }
        else if (reward.type == (int)EResourceType.rtGold)
        {
            ServiceManager.AddGold(reward.num);
            getStr = string.Format(TextItemManager.getInstance().GetText("gold_formation"), reward.num);
        }
        else if (reward.type == (int)EResourceType.rtItem)
        {
            ServiceManager.AddItem(reward.id, reward.num);
            
            ItemsData pItemCfg = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
            // Both branches build the same text: the item name, "x" and the count, so a count of 3
            // gives "<name>x3".
            if (pItemCfg.type == (int)EItemType.EquipFrag)
            {
                getStr = pItemCfg.name + "x" + reward.num;
            }
            else
            {
                getStr = pItemCfg.name + "x" + reward.num;
            }
        }
        else if(reward.type == (int)EResourceType.rtFighter)
        {
            ServiceManager.AddNPC(reward.id);
            HeroData npcCfg = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);
            getStr = npcCfg.name;
        }
        string hint = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
        hint = string.Format(hint, getStr);
        MsgHintController.getInstance().DelayHint(hint, 0.4f * _index);
    }

    void OnClickBox1(UnityEngine.GameObject go)
    {

    }

    void OnClickBox2(UnityEngine.GameObject go)
    {

    }

    void OnClickBox3(UnityEngine.GameObject go)
    {
        
    }

    /// <summary>
    /// The bar width is twice the cash, capped at the full line width. With a 300-pixel line and
    /// cash 80, the width is 160 and TreasureSprite(80) runs. With cash 200, twice the cash exceeds
    /// 300, so the bar is full and TreasureSprite(200) runs. With cash 350, which is not below 300,
    /// the bar is full and TreasureSprite(150) runs.
    /// </summary>
    private void SetIntegralLabel(int _num) 
    {
        if (mLineOnWidth < mLineOffWidth)
        {
            mLineOnWidth = _num;
            if (mLineOnWidth < mLineOffWidth)
            {
                if ((mLineOnWidth * 2) >= mLineOffWidth)
                {
                    mTreasureLineOn.width = mTreasureLineOff.width;
                }
                else 
                {
                    mTreasureLineOn.width = mLineOnWidth * 2;
                }
                
                TreasureSprite(mLineOnWidth);
            }
            else 
            {
                mTreasureLineOn.width = mTreasureLineOff.width;
                TreasureSprite(150);
            }
        }
        else 
        {
            mTreasureLineOn.width = mTreasureLineOff.width;
            TreasureSprite(150);
        }
        // The progress label shows the raw cash value, not the tier.
        mTreasureProportion.text = ServiceManager.ServiceScene.GetMainRole().GetUserCash() + string.Empty;
    }

    /// <summary>
    /// The claim button is lit, with its collider and sound on, only when the highest tier reached
    /// by _num is still unclaimed according to the cash index; otherwise it is black and off. With
    /// _num 120 and index 50, the 100 tier is unclaimed, so the button is lit. Each box is then
    /// marked claimed when the index has reached its threshold.
    /// </summary>
    private void TreasureSprite(int _num) 
    {

        if (_num < 50)
        {
            mTreasureBtnSprite.color = new UnityEngine.Color(0, 0, 0, (255));
            TreasureBtnBoxOff();
        }
        else if (_num >= 50 && _num < 100)
        {
            if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 50)
            {
                mTreasureBtnSprite.color = new UnityEngine.Color(255, 255, 255, (255));
                TreasureBtnBoxOn();
            }
            else 
            {
                mTreasureBtnSprite.color = new UnityEngine.Color(0, 0, 0, (255));
                TreasureBtnBoxOff();
            }
        }
        else if (_num >= 100 && _num < 150) 
        {
            if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 100)
            {
                mTreasureBtnSprite.color = new UnityEngine.Color(255, 255, 255, (255));
                TreasureBtnBoxOn();
            }
            else 
            {
                mTreasureBtnSprite.color = new UnityEngine.Color(0, 0, 0, (255));
                TreasureBtnBoxOff();
            }
        }
        else if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 150)
        {
            mTreasureBtnSprite.color = new UnityEngine.Color(255, 255, 255, (255));
            TreasureBtnBoxOn();
        }
        else
        {
            mTreasureBtnSprite.color = new UnityEngine.Color(0,0,0,(255));
            TreasureBtnBoxOff();
        }

        // isShowTreasureBoxN(false) does nothing, so these calls only ever switch a box to its
        // claimed look and never reset it.
        if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 50)
        {
            this.isShowTreasureBox1(false);
        }
        else 
        {
            this.isShowTreasureBox1(true);
        }

        if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 100)
        {
            this.isShowTreasureBox2(false);
        }
        else
        {
            this.isShowTreasureBox2(true);
        }

        if (ServiceManager.ServiceScene.GetMainRole().GetUserCashIndex() < 150)
        {
            this.isShowTreasureBox3(false);
        }
        else
        {
            this.isShowTreasureBox3(true);
        }
    }

    /// <summary>
    /// Writes the index upward in steps until it equals _num. Any value other than 50, 100 or 150
    /// writes nothing.
    /// </summary>
    private void AddTaskTreasure(int _num) 
    {
        if (_num == 50)
        {
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(50);
        }
        else if (_num == 100) 
        {
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(50);
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(100);
        }
        else if (_num == 150)
        {
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(50);
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(100);
            ServiceManager.ServiceScene.GetMainRole().SetUserCashIndex(150);
        }
    }

    /// <summary>
    /// UIPlaySound is switched together with the collider, so the button makes a click sound only
    /// while it can be clicked.
    /// </summary>
    private void TreasureBtnBoxOn()
    {
        mTreasureBtn.GetComponent<UnityEngine.BoxCollider>().enabled = true;
        mTreasureBtn.GetComponent<UIPlaySound>().enabled = true;
    }

    private void TreasureBtnBoxOff()
    {
        mTreasureBtn.GetComponent<UnityEngine.BoxCollider>().enabled = false;
        mTreasureBtn.GetComponent<UIPlaySound>().enabled = false;
    }

    /// <summary>
    /// Only true has an effect: the box sprite becomes "boxempty" and the label shows the claimed
    /// text from its key.
    /// </summary>
    private void isShowTreasureBox1(bool _isshow)
    {
        if (_isshow)
        {
            mTreasureBox1.spriteName = "boxempty";
            mTreasureLabel1.applyGradient = false;
            mTreasureLabel1.text = TextItemManager.getInstance().GetText("已领取");
        }
    }

    private void isShowTreasureBox2(bool _isshow)
    {
        if (_isshow)
        {
            mTreasureBox2.spriteName = "boxempty";
            mTreasureLabel2.applyGradient = false;
            mTreasureLabel2.text = TextItemManager.getInstance().GetText("已领取");
        }
    }

    private void isShowTreasureBox3(bool _isshow)
    {
        if (_isshow)
        {
            mTreasureBox3.spriteName = "boxempty";
            mTreasureLabel3.text = TextItemManager.getInstance().GetText("已领取");
        }
    }


    void OnPayCallBack(object obj)
    {

    }

    /// <summary>
    /// Under RENBENEX, a false gift-shop check opens the VIP screen. Otherwise the buy path runs,
    /// which itself closes this screen. The notice screen is then closed in every case.
    /// </summary>
    void OnClickClose(UnityEngine.GameObject go)
    {
        if (GameConfig.GetGreenVersions() == GreenVersions.RENBENEX)
        {
            if (!(ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount((1025) + string.Empty, 1)))
            {
                VipController.getInstance().InitUI();
            }
            else 
            {
                this.OnClickbuy(null);
            }
        }
        UIManager.CloseUI("force/ui/noticeui/noticeui");
    }

    void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mbuyBtn).onClick = null;

        UIEventListener.Get(mTreasureBtn).onClick = null;
        UIEventListener.Get(mTreasureBox1.gameObject).onClick = null;
        UIEventListener.Get(mTreasureBox2.gameObject).onClick = null;
        UIEventListener.Get(mTreasureBox3.gameObject).onClick = null;
    }

    /// <summary>
    /// RemoveEventListener reads the cached button fields, so it must run before they are set to
    /// null.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mBtns = null;
    }
}
