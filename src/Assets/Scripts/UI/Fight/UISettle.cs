/*
 * Shows the result screen after a fight. InitUi reads the result from SettleFightController and
 * shows either the win panel (time, coins, stars, VIP award) or the lose panel. It then lays out
 * up to three hero upgrade cards, one per hero in the main role's formation. A card button spends
 * coin and gold to raise its hero one level; from level 5, when the charge flag is on, it first
 * offers a paid max upgrade through MaxUpgradeController. The card's slot index is stored in
 * SettleFightController so the later pay callback knows which hero to change. After any level
 * change the cards are redrawn, the server is updated, tasks are checked and a level gift check
 * runs for each level gained.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISettle : UITop
{

    /// <summary>
    /// Fight result fetched once in InitUi; ShowWinData reads UseTime, Gold and Star from it, and
    /// isWin chooses between the win and lose panels.
    /// </summary>
    SettleFightData data;
    GameObject mWinPanel;
    UILabel mTimeLabel;
    UILabel mCoinLabel;

    /// <summary>
    /// For a Star value of N, ShowWinData turns on the first N objects of each of these three
    /// groups: stars, particles and sounds.
    /// </summary>
    GameObject mStar1, mStar2, mStar3;
    GameObject mStar1lizi, mStar2lizi, mStar3lizi;
    GameObject mSound1, mSound2, mSound3;
    /// <summary>
    /// Shown in place of the VIP award container when the main role's VIP level is 0; clicking it
    /// opens the VIP screen through ToVip.
    /// </summary>
    GameObject mNotVip;
    GameObject mLosePanel;

    /// <summary>
    /// Card one shows formation hero 0. Cards two and three repeat the same child layout for heroes
    /// 1 and 2.
    /// </summary>
    GameObject mUpdate1;
    AsynTexture mHeroIcon;
    UISprite mKuang1;
    UILabel mLevelLabel11;
    UILabel mLevelLabel12;
    UILabel mCoinLabel11;
    UILabel mGoldLabel12;
    GameObject mBtnUpdate1;

    GameObject mUpdate2;
    AsynTexture mHeroIcon2;
    UISprite mKuang2;
    UILabel mLevelLabel21;
    UILabel mLevelLabel22;
    UILabel mCoinLabel21;
    UILabel mGoldLabel22;
    GameObject mBtnUpdate2;


    GameObject mUpdate3;
    AsynTexture mHeroIcon3;
    UISprite mKuang3;
    UILabel mLevelLabel31;
    UILabel mLevelLabel32;
    UILabel mCoinLabel31;
    UILabel mGoldLabel32;
    GameObject mBtnUpdate3;

    GameObject mBtnAgain;
    GameObject mBtnNext;
    GameObject mBtnCompose;
    GameObject mBtnShop;
    GameObject mBtnVIP;
    GameObject mBtnSuit;

    GameObject mVIPContainer;
    UISprite mSpriteVIP;
    UILabel mLabelVIP;


    /// <summary>
    /// Formation heroes of the main role. Index 0, 1 and 2 map to cards one, two and three.
    /// SuperUpGrade and SuperLevelUpSuccess also index into this list with the slot number stored
    /// in SettleFightController.
    /// </summary>
    List<NpcObject> mFormationNpcs;

    /// <summary>
    /// One flag per card. Once a flag is set, that card skips the max-upgrade offer and goes
    /// straight to the normal paid upgrade. A flag is set when the offer is shown or when a
    /// max-level hero is clicked, and InitUi clears all three.
    /// </summary>
    bool mIsMaxUpGradeShow1 = false;
    bool mIsMaxUpGradeShow2 = false;
    bool mIsMaxUpGradeShow3 = false;


    /// <summary>
    /// All child lookups, data display and listener registration happen in InitUi, after base
    /// initialization.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        SetTopClose(false);
        InitUi();
    }

    /// <summary>
    /// Every child is found by a fixed path. If a child is renamed or moved, FindChild returns null
    /// and the chained .gameObject or GetComponent call throws.
    /// </summary>
    void InitUi()
    {
        mWinPanel = transform.FindChild("content/CC/win").gameObject;
        mNotVip = transform.FindChild("content/CC/win/notvip").gameObject;
        mTimeLabel = transform.FindChild("content/CC/win/LabelTime").GetComponent<UILabel>();
        mCoinLabel = transform.FindChild("content/CC/win/LabelCoin").GetComponent<UILabel>();
        
        //星级
        mStar1 = transform.FindChild("content/CC/win/effect/star1").gameObject;
        mStar2 = transform.FindChild("content/CC/win/effect/star2").gameObject;
        mStar3 = transform.FindChild("content/CC/win/effect/star3").gameObject;
        mStar1lizi = transform.FindChild("content/CC/win/effect/star1_lizi1").gameObject;
        mStar2lizi = transform.FindChild("content/CC/win/effect/star2_lizi2").gameObject;
        mStar3lizi = transform.FindChild("content/CC/win/effect/star3_lizi3").gameObject;
        mSound1 = transform.FindChild("content/CC/win/effect/sound1").gameObject;
        mSound2 = transform.FindChild("content/CC/win/effect/sound2").gameObject;
        mSound3 = transform.FindChild("content/CC/win/effect/sound3").gameObject;

        mLosePanel = transform.FindChild("content/CC/lose").gameObject;

        mUpdate1 = transform.FindChild("content/CC/update1").gameObject;
        mHeroIcon = transform.FindChild("content/CC/update1/rolepic").GetComponent<AsynTexture>();
        mKuang1 = transform.FindChild("content/CC/update1/kuang").GetComponent<UISprite>();
        mLevelLabel11 = transform.FindChild("content/CC/update1/level1").GetComponent<UILabel>();
        mLevelLabel12 = transform.FindChild("content/CC/update1/level2").GetComponent<UILabel>();
        mCoinLabel11 = transform.FindChild("content/CC/update1/labelcoin").GetComponent<UILabel>();
        mGoldLabel12 = transform.FindChild("content/CC/update1/labelgold").GetComponent<UILabel>();
        mBtnUpdate1 = transform.FindChild("content/CC/update1/btnupdate").gameObject;

        mUpdate2 = transform.FindChild("content/CC/update2").gameObject;
        mHeroIcon2 = transform.FindChild("content/CC/update2/rolepic").GetComponent<AsynTexture>();
        mKuang2 = transform.FindChild("content/CC/update2/kuang").GetComponent<UISprite>();
        mLevelLabel21 = transform.FindChild("content/CC/update2/level1").GetComponent<UILabel>();
        mLevelLabel22 = transform.FindChild("content/CC/update2/level2").GetComponent<UILabel>();
        mCoinLabel21 = transform.FindChild("content/CC/update2/labelcoin").GetComponent<UILabel>();
        mGoldLabel22 = transform.FindChild("content/CC/update2/labelgold").GetComponent<UILabel>();
        mBtnUpdate2 = transform.FindChild("content/CC/update2/btnupdate").gameObject;


        mUpdate3 = transform.FindChild("content/CC/update3").gameObject;
        mHeroIcon3 = transform.FindChild("content/CC/update3/rolepic").GetComponent<AsynTexture>();
        mKuang3 = transform.FindChild("content/CC/update3/kuang").GetComponent<UISprite>();
        mLevelLabel31 = transform.FindChild("content/CC/update3/level1").GetComponent<UILabel>();
        mLevelLabel32 = transform.FindChild("content/CC/update3/level2").GetComponent<UILabel>();
        mCoinLabel31 = transform.FindChild("content/CC/update3/labelcoin").GetComponent<UILabel>();
        mGoldLabel32 = transform.FindChild("content/CC/update3/labelgold").GetComponent<UILabel>();
        mBtnUpdate3 = transform.FindChild("content/CC/update3/btnupdate").gameObject;

        mBtnAgain = transform.FindChild("content/CC/btnagain").gameObject;
        mBtnNext = transform.FindChild("content/CC/btnnext").gameObject;
        mBtnCompose = transform.FindChild("content/CC/btncompose").gameObject;
        mBtnShop = transform.FindChild("content/CC/btnshop").gameObject;
        mBtnVIP = transform.FindChild("content/CC/btnvip").gameObject;
        mBtnSuit = transform.FindChild("content/CC/btnlibao").gameObject;

        //VIP奖励
        mVIPContainer = transform.FindChild("content/CC/win/vips").gameObject;
        mSpriteVIP = mVIPContainer.transform.FindChild("SpriteVip").GetComponent<UISprite>();
        mLabelVIP = mVIPContainer.transform.FindChild("LabelVip").GetComponent<UILabel>();


        // Must be read before the win/lose branch, because ShowWinData dereferences it.
        data = SettleFightController.getInstance().GetFightData();

        if (data.isWin == 1)
        {
            int _chapter = FightManager.GetInstance().GetChapter();
            int _section = FightManager.GetInstance().GetSection();
            int _type = FightManager.GetInstance().GetChapterType();

            NMissionData missiondata = ConfigManager.Instance.MissionConfigClass.GetMissionData(_chapter);
            // When the current section is at or past the chapter's sub count, the next stage lies
            // in the following chapter. The Next button is hidden only if that chapter number
            // exceeds GetMaxChapter. Example: chapter 5, section 8 with 8 subs becomes chapter 6;
            // if the max chapter is 5, the button is hidden.
            if (_section >= missiondata.subs.Count)
            {
                _chapter++;
                _section = 1;
                if (_chapter > ConfigManager.Instance.MissionConfigClass.GetMaxChapter())
                {
                    // 已经最后一个章节
                    mBtnNext.SetActive(false);
                }
            }
            ShowWinData();
        }
        else
        {
            // A lost fight always hides Next, whatever the chapter.
            mBtnNext.SetActive(false);
            ShowLoseData();
        }

        // Must be fetched before the card layout and before ShowHeroUpdateData, because both read
        // its Count and entries.
        mFormationNpcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();

        // With one hero, card one is centred at (9, -10) and the other cards are hidden. With two
        // heroes, the cards sit at x = -200 and x = 200. Any other count, 0 included, reaches the
        // last branch and shows all three cards at their scene positions.
        if(mFormationNpcs.Count == 1)
        {
            mUpdate1.transform.localPosition = new Vector3(9, -10, 0);
            mUpdate2.SetActive(false);
            mUpdate3.SetActive(false);
        }
        else if(mFormationNpcs.Count == 2)
        {
            mUpdate1.transform.localPosition = new Vector3(-200.0f, -10, 0);
            mUpdate2.transform.localPosition = new Vector3(200, -10, 0);
            mUpdate2.SetActive(true);
            mUpdate3.SetActive(false);
        }
        else
        {
            mUpdate2.SetActive(true);
            mUpdate3.SetActive(true);
        }

        // Clearing the flags before the first draw lets the max-upgrade offer appear once per card
        // each time this screen is built.
        mIsMaxUpGradeShow1 = false;
        mIsMaxUpGradeShow2 = false;
        mIsMaxUpGradeShow3 = false;
        ShowHeroUpdateData();
        // Registered after the data is shown. Destroy removes the same handlers through
        // RemoveWinListener.
        RisWinEventListener();

        ShowChargeBtn();
    }

    /// <summary>
    /// Hides the gift-pack button when GetChargeBtn(3, 0) returns false. SuitBtn can also hide the
    /// button's parent later.
    /// </summary>
    void ShowChargeBtn()
    {
        if(!GameConfig.GetChargeBtn(3, 0))
            mBtnSuit.transform.gameObject.SetActive(false);
    }

    void ShowWinData()
    {
        mWinPanel.SetActive(true);
        mLosePanel.SetActive(false);
        string str1 = TextItemManager.getInstance().GetText("complete_time");
        // The formatted duration fills the placeholder in the "complete_time" text, which is used
        // as a string.Format pattern.
        string str2 = IHelp.GetTimeFormal(data.UseTime);
        mTimeLabel.text = string.Format(str1, str2);
        mCoinLabel.text = "X" + data.Gold.ToString();

        // Star 1 turns on star one and hides stars two and three. Star 2 hides only star three.
        // Star 3 turns on all three. Sound objects are enabled only when IHelp.GetSound() returns
        // 1. Any other Star value leaves every star object as it is in the scene.
        if(data.Star == 1)
        {
            mStar1.SetActive(true);
            mStar1lizi.SetActive(true);
            if (IHelp.GetSound() == 1)
            {
                mSound1.SetActive(true);
            }

            mStar2.SetActive(false);
            mStar3.SetActive(false);
        }else if(data.Star == 2)
        {
            mStar1.SetActive(true);
            if (IHelp.GetSound() == 1)
            {
                mSound1.SetActive(true);
                mSound2.SetActive(true);
            }
            mStar2.SetActive(true);
            mStar3.SetActive(false);
            mStar1lizi.SetActive(true);
            mStar2lizi.SetActive(true);
        }else if(data.Star == 3)
        {
            mStar1.SetActive(true);
            if (IHelp.GetSound() == 1)
            {
                mSound1.SetActive(true);
                mSound2.SetActive(true);
                mSound3.SetActive(true);
            }
            mStar2.SetActive(true);
            mStar3.SetActive(true);

            mStar1lizi.SetActive(true);
            mStar2lizi.SetActive(true);
            mStar3lizi.SetActive(true);
        }

        //奖励VIP信息
        int _vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        if(_vip == 0)
        {
            mVIPContainer.SetActive(false);
            mNotVip.SetActive(true);
        }
        else
        {
            mVIPContainer.SetActive(true);
            mNotVip.SetActive(false);
            mSpriteVIP.spriteName = "vip" + _vip;
            mLabelVIP.text = TextItemManager.getInstance().GetText("vip_award_" + _vip);
        }

    }

    /// <summary>
    /// Only swaps the panels; the lose panel takes no fight data.
    /// </summary>
    void ShowLoseData()
    {
        mWinPanel.SetActive(false);
        mLosePanel.SetActive(true);
    }

    /// <summary>
    /// Redraws every card from the current hero levels. It is called once on open and again after
    /// each upgrade. The next level is min(levelmax, level + 1): level 7 with a max of 10 shows 7 →
    /// 8, and level 10 with a max of 10 shows the max marker and hides the cost controls. Frame
    /// sprites come from quality: quality 3 gives "frame03" and "back03".
    /// </summary>
    void ShowHeroUpdateData()
    {
        for(int i = 0; i < mFormationNpcs.Count; ++ i)
        {
            NpcObject npcdata = mFormationNpcs[i];
            HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcdata.npcId);
            int maxlevel = herodata.levelmax;
            int nextlevel = Mathf.Min(maxlevel, 1 + npcdata.level);
            if(i == 0)
            {
                int uplevel = npcdata.level;
                // At max level there is no next step, so the arrow, costs, button and backdrop are
                // hidden by child name and "max" is shown. The cost lookup then reads the row for
                // level - 1 instead of the current level.
                if(npcdata.level >= maxlevel)
                {
                    mLevelLabel11.transform.parent.FindChild("arrow").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("label1").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("gold").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("labelcoin").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("damond").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("labelgold").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("btnupdate").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("bg 1").gameObject.SetActive(false);
                    mLevelLabel11.transform.parent.FindChild("max").gameObject.SetActive(true);
                    mLevelLabel12.gameObject.SetActive(false);
                    uplevel = npcdata.level - 1;
                    mLevelLabel11.gameObject.SetActive(false);
                }
                else
                {
                    mLevelLabel12.gameObject.SetActive(true);
                    mLevelLabel11.transform.parent.FindChild("max").gameObject.SetActive(false);
                }

                // The cost row for the hero's current level (or level - 1 at max) gives the coin
                // and gold figures shown on the card. UpdateHeroBtn charges these same figures.
                UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, uplevel);
                int coin = _data.coin;
                int gold = _data.gold;
                mLevelLabel11.text = npcdata.level.ToString();
                mLevelLabel12.text = nextlevel.ToString();
                mCoinLabel11.text = coin.ToString();
                mGoldLabel12.text = gold.ToString();

                mHeroIcon.SetData(herodata.icon, Vector3.one);
                mKuang1.spriteName = "frame0" + herodata.quality;
                mKuang1.transform.parent.FindChild("di").GetComponent<UISprite>().spriteName = "back0" + herodata.quality;
            
            }else if(i == 1)
            {
                // Same steps as card one, applied to card two's widgets.
                int uplevel = npcdata.level;

                if (npcdata.level >= maxlevel)
                {
                    mLevelLabel21.transform.parent.FindChild("arrow").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("label1").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("gold").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("labelcoin").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("damond").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("labelgold").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("btnupdate").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("bg 1").gameObject.SetActive(false);
                    mLevelLabel21.transform.parent.FindChild("max").gameObject.SetActive(true);
                    mLevelLabel22.gameObject.SetActive(false);
                    mLevelLabel21.gameObject.SetActive(false);
                    uplevel = npcdata.level - 1;
                }
                else
                {
                    mLevelLabel22.gameObject.SetActive(true);
                    mLevelLabel21.transform.parent.FindChild("max").gameObject.SetActive(false);
                }

                UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, uplevel);
                int coin = _data.coin;
                int gold = _data.gold;
                mLevelLabel21.text = npcdata.level.ToString();
                mLevelLabel22.text = nextlevel.ToString();
                mCoinLabel21.text = coin.ToString();
                mGoldLabel22.text = gold.ToString();

                mHeroIcon2.SetData(herodata.icon, Vector3.one);
                mKuang2.spriteName = "frame0" + herodata.quality;
                mKuang2.transform.parent.FindChild("di").GetComponent<UISprite>().spriteName = "back0" + herodata.quality;
            }
            else
            {
                // This branch handles every index from 2 upward, writing into card three's
                // widgets.
                int uplevel = npcdata.level;
                if (npcdata.level >= maxlevel)
                {
                    mLevelLabel31.transform.parent.FindChild("arrow").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("label1").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("gold").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("labelcoin").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("damond").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("labelgold").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("btnupdate").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("bg 1").gameObject.SetActive(false);
                    mLevelLabel31.transform.parent.FindChild("max").gameObject.SetActive(true);
                    mLevelLabel32.gameObject.SetActive(false);
                    mLevelLabel31.gameObject.SetActive(false);
                    uplevel = npcdata.level - 1;
                }
                else
                {
                    mLevelLabel32.gameObject.SetActive(true);
                    mLevelLabel31.transform.parent.FindChild("max").gameObject.SetActive(false);
                }

                UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, uplevel);
                int coin = _data.coin;
                int gold = _data.gold;
                mLevelLabel31.text = npcdata.level.ToString();
                mLevelLabel32.text = nextlevel.ToString();
                mCoinLabel31.text = coin.ToString();
                mGoldLabel32.text = gold.ToString();

                mHeroIcon3.SetData(herodata.icon, Vector3.one);
                mKuang3.spriteName = "frame0" + herodata.quality;
                mKuang3.transform.parent.FindChild("di").GetComponent<UISprite>().spriteName = "back0" + herodata.quality;
            }

        }
    }

    /// <summary>
    /// Both pay handlers subscribe to the same "Event_PayCallBack" event. Each one filters by
    /// product ID, so a given payment is acted on only by the handler whose ID matches.
    /// </summary>
    void RisWinEventListener()
    {
        UIEventListener.Get(mBtnAgain).onClick = AgainBtn;
        UIEventListener.Get(mBtnNext).onClick = NextBtn;
        UIEventListener.Get(mBtnCompose).onClick = ComposeBtn;
        UIEventListener.Get(mBtnShop).onClick = ShopBtn;
        UIEventListener.Get(mBtnVIP).onClick = VIPBtn;
        UIEventListener.Get(mBtnSuit).onClick = SuitBtn;

        UIEventListener.Get(mBtnUpdate1).onClick = UpdateHeroBtn;
        UIEventListener.Get(mBtnUpdate2).onClick = UpdateItem2Btn;
        UIEventListener.Get(mBtnUpdate3).onClick = UpdateItem3Btn;

        UIEventListener.Get(mNotVip).onClick = ToVip;

        // Reacts only to the "Hero_Max" purchase started by SuperUpGrade.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", SuperLevelUpSuccess);

        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// Clears every handler that RisWinEventListener set. Without the two RemoveEventListener
    /// calls, the global dispatcher would still hold this screen's delegates after Destroy.
    /// </summary>
    void RemoveWinListener()
    {
        UIEventListener.Get(mBtnAgain).onClick = null;
        UIEventListener.Get(mBtnNext).onClick = null;
        UIEventListener.Get(mBtnCompose).onClick = null;
        UIEventListener.Get(mBtnShop).onClick = null;
        UIEventListener.Get(mBtnVIP).onClick = null;
        UIEventListener.Get(mBtnSuit).onClick = null;
        UIEventListener.Get(mBtnUpdate1).onClick = null;
        UIEventListener.Get(mBtnUpdate2).onClick = null;
        UIEventListener.Get(mBtnUpdate3).onClick = null;
        UIEventListener.Get(mNotVip).onClick = null;

        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", SuperLevelUpSuccess);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// The event object is cast to a string product ID, so a non-string payload throws
    /// InvalidCastException. A "Gold_300" match adds gold read from charge row 1012; a
    /// "Coin_300000" match adds coin read from row 1011. Any other ID changes nothing.
    /// </summary>
    void OnPayCallBack(System.Object obj)
    {
        string str = (string)obj;

        if(IAPPropID.IDContrains("Gold_300", str))
        {
            ServiceManager.ServiceScene.GetMainRole().AddGold(ReadDiamondAndGoldChargeData(1012));
        }
	    else if(IAPPropID.IDContrains("Coin_300000", str))
        {
            ServiceManager.ServiceScene.GetMainRole().AddCoin(ReadDiamondAndGoldChargeData(1011));
        }
    }


    /// <summary>
    /// Splits the charge row's items on commas and parses the third field: items "x,y,500" returns
    /// 500. Fewer than three fields throws IndexOutOfRangeException, and a non-numeric field throws
    /// FormatException.
    /// </summary>
    private int ReadDiamondAndGoldChargeData(int _id)
    {
        ChargeData _cdata = ConfigManager.Instance.ChargeConfigClass.GetChargeData(_id);
        string[] items = _cdata.items.Split(',');

        return int.Parse(items[2]);
    }

    /// <summary>
    /// Opens the VIP screen from the not-VIP prompt, setting the controller's position value to 3
    /// before InitUI.
    /// </summary>
    void ToVip(GameObject go)
    {
        VipController.getInstance().SetVipPos(3);
        VipController.getInstance().InitUI();
    }


    /// <summary>
    /// Leaves the result screen the same way as NextBtn: PVE is switched on and the "Main" scene is
    /// loaded.
    /// </summary>
    protected override void OnClickClose(GameObject go)
    {
        base.OnClickClose(go);

        FightManager.GetInstance().SetPve(true);
        SwitchLevel.LoadLevel("Main");
    }

    /// <summary>
    /// The slot number is stored first, even if the method returns early, so that SuperUpGrade and
    /// SuperLevelUpSuccess index mFormationNpcs[0]. Order of checks: max level (hint only), then
    /// the one-time max-upgrade offer, then the coin and gold checks, then the upgrade. Example: a
    /// level 7 hero after the offer was dismissed is charged GetUpdateCost(1, 7) and becomes level
    /// 8, and CheckLevelGift(7, 8) checks level 8.
    /// </summary>
    void UpdateHeroBtn(GameObject go)
    {
        SettleFightController.getInstance().SetFightNpcNum(0);
        //升级英雄
        if(mFormationNpcs.Count <= 0)
        {
            return;
        }
        NpcObject npcobj = mFormationNpcs[0];
        HeroData _hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcobj.npcId);
        if(npcobj.level >= _hero.levelmax)
        {
            string str = TextItemManager.getInstance().GetText("level_hint");
            MsgHintController.getInstance().Hint(str);
            mIsMaxUpGradeShow1 = true;
            return;
        }

        // Shown only once per card (see mIsMaxUpGradeShow1). After it, the next click skips this
        // branch and runs the normal paid upgrade. SuperUpGrade is passed as the callback.
        if (!mIsMaxUpGradeShow1 && npcobj.level >= 5 && GameConfig.GetChargeMaxHero() == 1)
        {
            Debug.Log(npcobj);
            MaxUpgradeController.getInstance().SetNpcdata(1, npcobj, SuperUpGrade);
            MaxUpgradeController.getInstance().InitUI();
            mIsMaxUpGradeShow1 = true;
            return;
        }


        // Costs come from the current level, the same row the card displays when below max.
        UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, npcobj.level);
        int coin = _data.coin;
        int gold = _data.gold;
        int coinraw = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int goldraw = ServiceManager.ServiceScene.GetMainRole().GetGold();
        // Coin is checked before gold. When a check fails, a popup is shown and the method returns
        // before the level or either balance is touched.
        if(coinraw < coin) {
            LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
            return;
        }
        if(goldraw < gold)
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions());
            return;
        }

        // Captured before the increment so that CheckLevelGift covers exactly the one new level.
        int oldLevel = npcobj.level;
        npcobj.level = npcobj.level + 1;

        
        // Adding negative amounts deducts the cost from both balances.
        ServiceManager.ServiceScene.GetMainRole().AddCoin(0 - coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(0 - gold);
        // Cards are redrawn from the already-raised level before the server update is sent.
        ShowHeroUpdateData();
        ServiceManager.UpdateNpcInfo(npcobj);

        CheckLevelGift(oldLevel, npcobj.level);

        ServiceManager.CheckUserTask(2);
        ServiceManager.CheckUserTask(4);

        CSharpRoot.Instance.SendEvent("event_025");
    }

    /// <summary>
    /// Same flow as UpdateHeroBtn for slot 1; it returns when there are fewer than two formation
    /// heroes.
    /// </summary>
    void UpdateItem2Btn(GameObject go)
    {
        SettleFightController.getInstance().SetFightNpcNum(1);
        if(mFormationNpcs.Count <= 1)
        {
            return;
        }
        NpcObject npcobj = mFormationNpcs[1];
        HeroData _hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcobj.npcId);

        if (npcobj.level >= _hero.levelmax)
        {
            string str = TextItemManager.getInstance().GetText("level_hint");
            MsgHintController.getInstance().Hint(str);
            mIsMaxUpGradeShow2 = true;
            return;
        }

        if (!mIsMaxUpGradeShow2 && npcobj.level >= 5 && GameConfig.GetChargeMaxHero() == 1)
        {
            Debug.Log(npcobj);
            MaxUpgradeController.getInstance().SetNpcdata(1, npcobj, SuperUpGrade);
            MaxUpgradeController.getInstance().InitUI();
            mIsMaxUpGradeShow2 = true;
            return;
        }

        UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, npcobj.level);
        int coin = _data.coin;
        int gold = _data.gold;
        int coinraw = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int goldraw = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if (coinraw < coin)
        {
            LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
            return;
        }
        if (goldraw < gold)
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions());
            return;
        }

        
        int oldLevel = npcobj.level;
        npcobj.level = npcobj.level + 1;

        ServiceManager.ServiceScene.GetMainRole().AddCoin(0 - coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(0 - gold);
        ShowHeroUpdateData();
        ServiceManager.UpdateNpcInfo(npcobj);

        CheckLevelGift(oldLevel, npcobj.level);

        ServiceManager.CheckUserTask(2);
        ServiceManager.CheckUserTask(4);
        
        CSharpRoot.Instance.SendEvent("event_025");
    }

    /// <summary>
    /// Same flow as UpdateHeroBtn for slot 2; it returns when there are fewer than three formation
    /// heroes.
    /// </summary>
    void UpdateItem3Btn(GameObject go)
    {
        SettleFightController.getInstance().SetFightNpcNum(2);
        if(mFormationNpcs.Count <= 2)
        {
            return;
        }

        NpcObject npcobj = mFormationNpcs[2];
        HeroData _hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcobj.npcId);

        if (npcobj.level >= _hero.levelmax)
        {
            Debug.Log(npcobj);
            string str = TextItemManager.getInstance().GetText("level_hint");
            MsgHintController.getInstance().Hint(str);
            mIsMaxUpGradeShow3 = true;
            return;
        }

        if (!mIsMaxUpGradeShow3 && npcobj.level >= 5 && GameConfig.GetChargeMaxHero() == 1)
        {
            MaxUpgradeController.getInstance().SetNpcdata(1, npcobj, SuperUpGrade);
            MaxUpgradeController.getInstance().InitUI();
            mIsMaxUpGradeShow3 = true;
            return;
        }


        UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, npcobj.level);
        int coin = _data.coin;
        int gold = _data.gold;
        int coinraw = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int goldraw = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if (coinraw < coin)
        {
            LHelp.GreenVersionNotGoldCase(GameConfig.GetGreenVersions());
            return;
        }
        if (goldraw < gold)
        {
            LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions());
            return;
        }

        
        int oldLevel = npcobj.level;
        npcobj.level = npcobj.level + 1;

        ServiceManager.ServiceScene.GetMainRole().AddCoin(0 - coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(0 - gold);
        ShowHeroUpdateData();
        ServiceManager.UpdateNpcInfo(npcobj);

        CheckLevelGift(oldLevel, npcobj.level);

        ServiceManager.CheckUserTask(2);
        ServiceManager.CheckUserTask(4);

        CSharpRoot.Instance.SendEvent("event_025");
    }

    /// <summary>
    /// Callback passed to MaxUpgradeController. It reads the slot stored by the last card button.
    /// For a hero below level 60 it starts the "Hero_Max" payment; the result comes back through
    /// Event_PayCallBack to SuperLevelUpSuccess. At 60 or above, only an error is logged.
    /// </summary>
    void SuperUpGrade()
    {
        int index = SettleFightController.getInstance().GetFightNpcNum();
        NpcObject npcobj = mFormationNpcs[index];

        if (npcobj.level < 60)
        {
            DXIGame.Pay("Hero_Max");
            CSharpRoot.Instance.SendEvent("event_006");
        }
        else
        {
            Debug.LogError("have enough level");
            //nguoc lai neu co du cac yeu cau thi se ko co mua hang
        }
    }
    /// <summary>
    /// On a "Hero_Max" payment, it sets the hero in the stored slot to level 60, plays the success
    /// sound, redraws, updates the server and checks tasks. Gifts are checked for every level
    /// passed: from old level 12, levels 13 through 60 are checked.
    /// </summary>
    private void SuperLevelUpSuccess(object obj)
    {
        string keyid = (string)obj;

        if (IAPPropID.IDContrains("Hero_Max", keyid))
        {
            PlayerUpgradeSuccessedSound();
            int index = SettleFightController.getInstance().GetFightNpcNum();
            NpcObject npcobj = mFormationNpcs[index];
            int oldLevel = npcobj.level;
            npcobj.level = 60;
            ShowHeroUpdateData();
            ServiceManager.UpdateNpcInfo(npcobj);

            ServiceManager.CheckUserTask(2);
            ServiceManager.CheckUserTask(4);

            CheckLevelGift(oldLevel, npcobj.level);
        }

    }


    /// <summary>
    /// Walks each level from oldlevel + 1 through newlevel inclusive; equal levels run zero
    /// iterations. A level with no cost row is logged and skipped, and the loop continues with the
    /// rest.
    /// </summary>
    void CheckLevelGift(int oldlevel, int newlevel)
    {
        for (int i = oldlevel + 1; i <= newlevel; i++)
        {
            UpGradeData _data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, i);

            if (_data == null)
            {
                Debug.LogError("Error! UpGrade Cost is Null , Level :" + i);
                continue;
            }
            //检查是否达成某礼包使用条件
            _data.upgradeEvent.CheckLevelGift(3);
        }
    }

    /// <summary>
    /// Plays the AudioSource on content/CC after a 0.3 second delay, only when the sound setting is
    /// 1. If no AudioSource is attached, nothing plays.
    /// </summary>
    public void PlayerUpgradeSuccessedSound()
    {
        AudioSource audio = transform.FindChild("content/CC").GetComponent<AudioSource>();

        if (audio != null && IHelp.GetSound() == 1)
        {
            audio.PlayDelayed(0.3f);
        }
    }

   
    

    /// <summary>
    /// 显示钻石购买提示框
    /// </summary>
    void ShowDiamondHint()
    {
        if (transform == null)
        {
            return;
        }

        // Shows the same not-enough-diamond popup that the upgrade buttons use when gold is short.
        LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions());
    }

    void Cancel()
    {
        
    }

    /// <summary>
    /// Reads the chapter, section and chapter type of the current fight from FightManager, hands
    /// them to CarbonMissionController, then opens the team formation screen with type 2.
    /// </summary>
    void AgainBtn(GameObject go)
    {
        int _chapter = FightManager.GetInstance().GetChapter();
        int _section = FightManager.GetInstance().GetSection();
        int _type = FightManager.GetInstance().GetChapterType();

        CarbonMissionController.getInstance().SetClickCarbonInfo(_chapter, _section, _type);
        TeamFormationController.getInstance().SetType(2);
        TeamFormationController.getInstance().InitUI();
    }

    /// <summary>
    /// Does not pick a stage itself; like closing, it switches PVE on and loads "Main".
    /// </summary>
    void NextBtn(GameObject go)
    {
        FightManager.GetInstance().SetPve(true);
        SwitchLevel.LoadLevel("Main");
    }

    void ComposeBtn(GameObject go)
    {
        ComposeController.getInstance().InitUI();
    }

    void ShopBtn(GameObject go)
    {
        ShopController.getInstance().InitUI();
    }

    void VIPBtn(GameObject go)
    {
        VipController.getInstance().InitUI();
    }
    /// <summary>
    /// If any of the four charge flags is 1, it takes every gift shop ID and removes those in the
    /// main role's restricted list (stored as strings, parsed to int), then opens the first ID
    /// left. Example: IDs [101, 102] with restricted ["101"] opens 102. If every ID is removed,
    /// allShopId[0] throws ArgumentOutOfRangeException.
    /// </summary>
    void SuitBtn(GameObject go)
    {
        if (GameConfig.GetChargeNewUser() == 1 || GameConfig.GetChargeLucky() == 1 ||
            GameConfig.GetChargeSuperSkill() == 1 || GameConfig.GetChargeSuit() == 1)
        {
            List<int> allShopId = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
            List<string> astrictShopId = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
            if (astrictShopId != null)
            {
                foreach (var each in astrictShopId)
                {
                    if (allShopId.Contains(int.Parse(each)))
                    {
                        allShopId.Remove(int.Parse(each));
                    }
                }
            }
            GiftShoppingController.getInstance().SetGiftShopTab(allShopId[0]);
            GiftShoppingController.getInstance().InitUI();
        }
        else
        {
            // With no charge flag on, it hides the button's parent object, not just the button.
            mBtnSuit.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Listeners are removed before base.Destroy, so no pay callback reaches this screen
    /// afterwards.
    /// </summary>
    public override void Destroy()
    {
        RemoveWinListener();
        base.Destroy();
    }
}
