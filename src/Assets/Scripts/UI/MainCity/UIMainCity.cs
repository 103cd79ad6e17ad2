/*
 * Drives the main-city screen: InitUI finds every widget by its child path, fills the currency,
 * profile and VIP displays from the main role, registers dispatcher events and click handlers, and
 * picks which follow-up panel to open from the fight flags and first-entry state. Most handlers
 * forward to a controller's InitUI, sometimes after setting a tab or type. A three-slot hero
 * carousel shares index, isChange, mRoles and mTarget across the click, swipe, GetHeroClick and
 * Resume methods. SetTarget must run before the carousel responds, and Destroy undoes the
 * registrations before clearing references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMainCity : UIBase
{
    /// <summary>
    /// Clickable item objects found in InitUI; several are also used through their parent transform
    /// to show, hide or move a whole item slot.
    /// </summary>
    private GameObject mBackPack;
    private GameObject mShop;
    private GameObject mAdjustments;
    private GameObject mSignin;
    private GameObject mGoldShop;
    private GameObject mDiamondShop;
    private GameObject mVip;
    private GameObject mTasks;
    private GameObject mOnline;
    /// <summary>
    /// Countdown label for the online award; after OnlineTimerCallBack exactly one of it and
    /// mOnlineLabel2 is active, the second showing the remaining award count once time reaches
    /// zero.
    /// </summary>
    private UILabel mOnlineLabel;
    private UILabel mOnlineLabel2;
    /// <summary>
    /// Marker shown only while the online award time is zero or below.
    /// </summary>
    private GameObject mOnlineRed;
    private GameObject mBtnFight;
    private GameObject mFormation;
    private GameObject mLottery;
    private GameObject mCompose;
    private GameObject mNovicePack;
    private GameObject mBaoshi;
    private GameObject mGrownup;
    private GameObject mSuitGift;
    private GameObject mGameLabel;
    /// <summary>
    /// Lock icon over mGameLabel, visible until chapter progress passes the unlock test in
    /// CheckUnLockLabel.
    /// </summary>
    private GameObject mLabLock;
    /// <summary>
    /// Hint shown when the carousel's front slot holds an object whose name contains "left";
    /// clicking it opens formation or the shop.
    /// </summary>
    private GameObject mHeroHint;
    private GameObject mExchange;
    private UILabel mCoinLabel;
    private UILabel mGoldLabel;
    private UILabel mUserNameLabel;
    private UISprite mVipSprite;
    private UILabel mUserFightLabel;
    private AsynTexture mUserIcon;
    private UISprite mUserIconBg;
    /// <summary>
    /// Played on the fight click before the panel opens after a short delay.
    /// </summary>
    private ParticleSystem mClickPs;
    /// <summary>
    /// Created lazily in ShowLevel and registered with SceneScriptManager; Destroy unregisters it.
    /// </summary>
    private MainCityMono mMainCityMono;
    /// <summary>
    /// Scene object rotated around y in steps of 120 degrees to bring one of the three heroes to
    /// the front; found in SetTarget.
    /// </summary>
    private GameObject mTarget;
    /// <summary>
    /// Euler angles the next iTween rotation aims for, computed as the current rotation plus or
    /// minus 120 on y.
    /// </summary>
    private Vector3 mTargetRotation;
    /// <summary>
    /// Heroes keyed by slot 0 to 2, taken from MainCityController in SetTarget; while null,
    /// GetHeroClick returns without doing anything.
    /// </summary>
    private Dictionary<int, GameObject> mRoles;
    /// <summary>
    /// Slot currently facing front, 0 to 2; reset to 0 together with the rotation in SetTarget so
    /// both stay in step.
    /// </summary>
    private int index;
    /// <summary>
    /// Busy flag set by every carousel click and cleared by an early return in GetHeroClick or by
    /// Resume, so clicks that arrive during a rotation are dropped.
    /// </summary>
    private bool isChange;
    private GameObject mHeroClickLeft;
    private GameObject mHeroClickCenter;
    private GameObject mHeroClickRight;
    /// <summary>
    /// Pointer positions at press and release of the center area; their x difference decides the
    /// swipe direction.
    /// </summary>
    private Vector3 mDragStart;
    private Vector3 mDragOver;
    private float speed = 1f;
    private float mForward = 1f;

    public UIMainCity()
    {
    }

    /// <summary>
    /// Base initialization runs first, then InitUI builds the screen.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    /// <summary>
    /// Button whose click opens the message box with IsShowCB set.
    /// </summary>
    GameObject mYouxicaidan;

    /// <summary>
    /// Every path must exist in the prefab: FindChild returns null for a missing child and the
    /// following .gameObject or GetComponent call then throws.
    /// </summary>
    void InitUI()
    {
        mYouxicaidan = transform.FindChild("content/LT/content/item05/Button").gameObject;
        mBackPack = transform.FindChild("content/LB/content/items01/pic").gameObject;
        mShop = transform.FindChild("content/LC/content/items03/pic").gameObject;
        mAdjustments = transform.FindChild("content/RT/content/items02/setup").gameObject;
        mSignin = transform.FindChild("content/RC/content/items01/pic").gameObject;
        mBtnFight = transform.FindChild("content/RB/content/items02").gameObject;
        mGoldShop = transform.FindChild("content/CT/content/golditems/addsz").gameObject;
        mDiamondShop = transform.FindChild("content/CT/content/diamondsitems/addsz").gameObject;
        mVip = transform.FindChild("content/LC/content/items01/pic").gameObject;
        mExchange = transform.FindChild("content/LT/content/items04/pic").gameObject;
        
        mNovicePack = transform.FindChild("content/RC/content/items03/pic").gameObject;
        mBaoshi = transform.FindChild("content/RC/content/items05/pic").gameObject;
        
        mOnline = transform.FindChild("content/RC/content/items04/pic").gameObject;
        mOnlineLabel = transform.FindChild("content/RC/content/items04/Label").GetComponent<UILabel>();
        mOnlineLabel2 = transform.FindChild("content/RC/content/items04/Label2").GetComponent<UILabel>();
        mOnlineRed = transform.FindChild("content/RC/content/items04/red").gameObject;

        mFormation = transform.FindChild("content/LB/content/items02/pic").gameObject;

        mUserNameLabel = transform.FindChild("content/LT/content/hero/heroname/label").GetComponent<UILabel>();
        mVipSprite = transform.FindChild("content/LT/content/hero/heroname/vip").GetComponent<UISprite>();
        mUserFightLabel = transform.FindChild("content/LT/content/hero/herofighting/label").GetComponent<UILabel>();
        mUserIcon = transform.FindChild("content/LT/content/hero/rolepic").GetComponent<AsynTexture>();
        mUserIconBg = transform.FindChild("content/LT/content/hero/kuangpic").GetComponent<UISprite>();
        mCoinLabel = transform.FindChild("content/CT/content/golditems/txt").GetComponent<UILabel>();
        mGoldLabel = transform.FindChild("content/CT/content/diamondsitems/txt").GetComponent<UILabel>();
        mLottery = transform.FindChild("content/LC/content/items02/pic").gameObject;
        mCompose = transform.FindChild("content/LB/content/items03/pic").gameObject;

        mGrownup = transform.FindChild("content/LB/content/items06/pic").gameObject;
        mTasks = transform.FindChild("content/LB/content/items04/pic").gameObject;
        mSuitGift = transform.FindChild("content/LB/content/items08/pic").gameObject;
        mGameLabel = transform.FindChild("content/LB/content/items05/pic").gameObject;
        mLabLock = transform.FindChild("content/LB/content/items05/lock").gameObject;

        // The left and right areas are the children named 2 and 1; their names need not match slot
        // numbers because ClickLeft and ClickRight derive the target slot from index.
        mHeroClickLeft = transform.FindChild("content/CC/content/2").gameObject;
        mHeroClickCenter = transform.FindChild("content/CC/content/0").gameObject;
        mHeroClickRight = transform.FindChild("content/CC/content/1").gameObject;
        mHeroHint = transform.FindChild("content/CC/content/hint").gameObject;
        mClickPs = transform.FindChild("content/RB/content/items02/Effect/dian ji/shandian").GetComponent<ParticleSystem>();

        // Starts hidden; only GetHeroClick or Resume show it again.
        mHeroHint.SetActive(false);
        int coins = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        mCoinLabel.text = IHelp.GetNumFormat(coins);

        int golds = ServiceManager.ServiceScene.GetMainRole().GetGold();
        mGoldLabel.text = IHelp.GetNumFormat(golds);

        //主角保护
        NpcObject mainHeroNpc = ServiceManager.ServiceScene.GetMainRole().GetMainHeroNpc();
        // With no main hero, a default one is built with fight and formation flags set to 1, added
        // to the role and passed to InsertNpcInfo, so the config lookup below always has an npcId.
        if (mainHeroNpc == null)
        {
            NpcObject mainHeroData = new NpcObject();
            mainHeroData.id = ServiceManager.ServiceScene.GetRandomNpcId();
            mainHeroData.isFight = 1;
            mainHeroData.isFormation = 1;
            mainHeroData.npcId = 3000015;
            mainHeroData.level = 1;
            mainHeroData.isBaby = 0;
            ServiceManager.ServiceScene.GetMainRole().AddNpcs(mainHeroData);
            ServiceManager.InsertNpcInfo(mainHeroData);
            mainHeroNpc = mainHeroData;
        }
            
        HeroData heroInfo = ConfigManager.Instance.HeroConfigClass.GetHeroData(mainHeroNpc.npcId);
        mUserNameLabel.text = ServiceManager.ServiceScene.GetMainRole().GetName();
        // The hero's quality picks the frame sprite around the portrait.
        mUserIconBg.spriteName = LHelp.GetFrameSpriteNameByQuality(heroInfo.quality);
        // The sprite is switched on only for a level above 0, while its name is always set from
        // the level, e.g. level 3 gives "vip3".
        if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
        {
            mVipSprite.gameObject.SetActive(true);
        }
        mVipSprite.spriteName = "vip" + ServiceManager.ServiceScene.GetMainRole().GetVip();
        // Appending string.Empty turns the integer power into the label text.
        mUserFightLabel.text = ServiceManager.ServiceScene.GetMainRole().GetUserPower() + string.Empty;
        string iconPath = ServiceManager.ServiceScene.GetMainRole().GetIconPath();
        mUserIcon.SetData(iconPath, Vector3.one);
        // Listeners are attached only after all widgets are found, since UIEventListener.Get needs
        // the objects.
        RisEventListener();

        // On return from a PVE fight the carbon panel reopens and the flag is cleared only while
        // CheckLabelGuideOver is false; when it is true neither happens and the PVE flag stays
        // set.
        bool isPve = FightManager.GetInstance().GetPve();
        if (isPve)
        {
            if(!CheckLabelGuideOver())
            {
                CarbonController.getInstance().InitUI();
                FightManager.GetInstance().SetPve(false);
            }
        }
        else if(FightManager.GetInstance().GetPvl())
        {
            // On return from the other fight type the first-entry flag is cleared, the carbon
            // label panel opens and that flag is reset.
            MainCityController.isfirstToMain = false;
            CarbonLabelController.getInstance().InitUI();
            FightManager.GetInstance().SetPvL(false);
        }

        // Registering the timer callback and then calling it once sets the online labels correctly
        // before the controller's first callback.
        ShowOnlineAward();
        OnlineTimerCallBack();

        //检查新手礼包关闭的时机
        bool checkNoviceClose = MainCityController.isfirstToMain;
        // Runs only on first entry with a guide step above 8, e.g. step 9 passes and step 8 does
        // not.
        if (checkNoviceClose && UserGuideController.getInstance().GetStep() > 8)
        {
            MainCityController.isfirstToMain = false;
            CSharpRoot.Instance.SendEvent("event_002");
            //公告弹出
            if (GameConfig.GetNoticeOn() == 1)
            {
                NoticeController.getInstance().InitUI();
            }
            if (GameConfig.GetCash() == 1)
            {
                string cashParam = GameConfig.GetCashParam();
            }
        }

        // Uses the copied first-entry value, so this branch can run even after the previous branch
        // cleared the shared flag.
        if (checkNoviceClose && UserGuideController.getInstance().CheckOver())
        {
            MainCityController.isfirstToMain = false;
            if(GameConfig.GetChargeSuit() == 1)
            {
                List<int> allGiftShopId = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
                List<string> astrictShops = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
                // Reads the last gift shop id, so the list from GetAllGiftShopId must not be empty
                // here.
                if (!astrictShops.Contains(allGiftShopId[allGiftShopId.Count - 1].ToString()))
                {
                }
            }
        }
        // The suit gift slot is hidden only when all four charge switches are 0; if any is nonzero
        // it keeps its prefab state.
        if (GameConfig.GetChargeNewUser() == 0 && GameConfig.GetChargeLucky() == 0
            && GameConfig.GetChargeSuperSkill() == 0 && GameConfig.GetChargeSuit() == 0)
        {
            mSuitGift.transform.parent.gameObject.SetActive(false);
        }

        // The argument is not read, so null is passed.
        CheckUnLockLabel(null);
        FreshPack();
    }

    /// <summary>
    /// With CheckSuitLimit true the novice pack slot is shown and the other pack slot hidden;
    /// otherwise the other slot is shown and the novice slot keeps whatever state it had. With the
    /// suit charge switch at 0 and the novice button itself active, the online slot is moved onto
    /// the novice slot's position.
    /// </summary>
    void FreshPack()
    {
        if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimit())
        {
            mNovicePack.transform.parent.gameObject.SetActive(true);
            mBaoshi.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            mBaoshi.transform.parent.gameObject.SetActive(true);
        }

        if (GameConfig.GetChargeSuit() == 0 && mNovicePack.activeSelf)
        {
            mOnline.transform.parent.localPosition = mNovicePack.transform.parent.localPosition;
        }
    }

    //判断第一章BOSS虐女干部是否已经打过
    bool CheckLabelGuideOver()
    {
        bool flag = false;
        List<int> missionStatus = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        if(missionStatus[0] == 2 && missionStatus[1] >= 3)
        {
            flag = true;
        }
        else if(missionStatus[0]>2)
        {
            flag = true;
        }

        if(UserGuideController.getInstance().CheckOver())
        {
            flag = false;
        }

        return flag;
    }

    /// <summary>
    /// Uses the same progress threshold as CheckLabelGuideOver and OnClickFightLabel but without
    /// the guide override; the three checks must be changed together. Unlocked shows a white sprite
    /// and hides the lock; locked tints it black and shows the lock.
    /// </summary>
    void CheckUnLockLabel(object args)
    {
        //解锁心灵副本
        List<int> missionStatus = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        bool isOK = false;
        if (missionStatus[0] > 2)
        {
            isOK = true;
        }
        else if (missionStatus[0] == 2 && missionStatus[1] >= 3)
        {
            isOK = true;
        }
        if (isOK)
        {
            mGameLabel.GetComponent<UISprite>().color = Color.white;
            mLabLock.gameObject.SetActive(false);
        }
        else
        {
            mGameLabel.GetComponent<UISprite>().color = Color.black;
            mLabLock.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handler for Event_ChangeName; the argument is ignored and the name is read again from the
    /// main role.
    /// </summary>
    private void ChangeName(object go)
    {
        mUserNameLabel.text = ServiceManager.ServiceScene.GetMainRole().GetName();
    }

    /// <summary>
    /// Handler for Event_UserUserBuyGift; re-runs the slot visibility rules after a purchase.
    /// </summary>
    void OnRefreshPack(object go)
    {
        FreshPack();
    }

    /// <summary>
    /// Writes the current time and hands OnlineTimerCallBack to the controller so it can be invoked
    /// later.
    /// </summary>
    void ShowOnlineAward()
    {
        int time = OnlineAwardController.getInstance().GetTime();
        mOnlineLabel.text = IHelp.GetTimeFormal(time);
        OnlineAwardController.getInstance().SetTimerCallBack(OnlineTimerCallBack);
    }

    /// <summary>
    /// With time at 0 or below, the award count label and red marker replace the countdown, e.g.
    /// AwardNum 3 formats the "onlineawardnum" text with 3; otherwise the countdown shows the
    /// formatted time. Widgets are touched only while mOnlineLabel is set.
    /// </summary>
    void OnlineTimerCallBack()
    {
        int time = OnlineAwardController.getInstance().GetTime();
        if (time <= 0)
        {
            if (mOnlineLabel != null)
            {
                mOnlineLabel.gameObject.SetActive(false);
                mOnlineLabel2.gameObject.SetActive(true);
                mOnlineRed.SetActive(true);
                mOnlineLabel2.text = string.Format(TextItemManager.getInstance().GetText("onlineawardnum"),OnlineAwardController.getInstance().AwardNum);
            }
            
        }
        else
        {
            if (mOnlineLabel != null)
            {
                mOnlineLabel.gameObject.SetActive(true);
                mOnlineLabel2.gameObject.SetActive(false);
                mOnlineRed.SetActive(false);
                mOnlineLabel.text = IHelp.GetTimeFormal(time);
            }
        }
    }

    /// <summary>
    /// Handler for Event_OccChange; takes the icon path from the hero config instead of GetIconPath
    /// as InitUI does, and clears the texture before loading the new one. It reads the main hero
    /// without the fallback InitUI creates.
    /// </summary>
    void OnOccChange(object obj)
    {
        NpcObject mainHeroNpc = ServiceManager.ServiceScene.GetMainRole().GetMainHeroNpc();

        HeroData heroInfo = ConfigManager.Instance.HeroConfigClass.GetHeroData(mainHeroNpc.npcId);
        string iconPath = heroInfo.icon;

        mUserIcon.ClearData();
        mUserIcon.SetData(iconPath, Vector3.one);
        mUserNameLabel.text = ServiceManager.ServiceScene.GetMainRole().GetName();
        mUserIconBg.spriteName = LHelp.GetFrameSpriteNameByQuality(heroInfo.quality);
    }

    /// <summary>
    /// Handler for Event_PowerChange; the argument is ignored.
    /// </summary>
    void OnPowerChange(object obj)
    {
        mUserFightLabel.text = ServiceManager.ServiceScene.GetMainRole().GetUserPower() + string.Empty;
    }

    /// <summary>
    /// Handler for Event_VipChange; same rule as in InitUI, turning the sprite on only above level
    /// 0.
    /// </summary>
    void OnVipChange(object obj)
    {
        if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
        {
            mVipSprite.gameObject.SetActive(true);
        }
        mVipSprite.spriteName = "vip" + ServiceManager.ServiceScene.GetMainRole().GetVip();
    }

    /// <summary>
    /// Calls ServiceManager.AddNPC once for each hero id in the config, in list order.
    /// </summary>
    void GetVipPower(GameObject go)
    {
        List<int> heroIds = ConfigManager.Instance.HeroConfigClass.GetAllHeroId();
        for (int i = 0; i < heroIds.Count; i++)
        {
            ServiceManager.AddNPC(heroIds[i]);
        }
    }

    void OnClickYouxicaidan(GameObject go)
    {
        // The flag is set before InitUI so it is already in place when the box is built.
        MsgBoxController.getInstance().IsShowCB = true;
        MsgBoxController.getInstance().InitUI();
    }

    /// <summary>
    /// Dispatcher listeners are registered by event name; NGUI delegates are assigned with =, so
    /// each replaces any handler already on that object.
    /// </summary>
    private void RisEventListener()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PowerChange", OnPowerChange);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_OccChange", OnOccChange);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_VipChange", OnVipChange);

        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", GetMoney);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainCityRoleLoadOver", SetTarget);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_ChangeName", ChangeName);

        IClientEventManager.ClientDispatcher.AddEventListener("Event_QuitGame", OnQuitGame);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_UserUserBuyGift", OnRefreshPack);

        UIEventListener.Get(mBtnFight).onClick = OnClickFight;
        UIEventListener.Get(mBackPack).onClick = OnClickKnapsack;
        UIEventListener.Get(mShop).onClick = OnClickShop;
        UIEventListener.Get(mAdjustments).onClick = OnClickAdjustments;
        UIEventListener.Get(mSignin).onClick = OnClickSignin;
        UIEventListener.Get(mGoldShop).onClick = OnClickGoldShop;
        UIEventListener.Get(mDiamondShop).onClick = OnClickDiamondShop;
        UIEventListener.Get(mVip).onClick = OnClickVip;

        UIEventListener.Get(mTasks).onClick = OnClickTasks;
        UIEventListener.Get(mOnline).onClick = OnClickOnline;
        UIEventListener.Get(mFormation).onClick = OnClickFormation;
        UIEventListener.Get(mLottery).onClick = OnClickLottery;
        UIEventListener.Get(mCompose).onClick = OnClickCompose;
        UIEventListener.Get(mGrownup).onClick = OnClickGrownUp;

        UIEventListener.Get(mHeroClickLeft).onClick = ClickLeft;
        UIEventListener.Get(mHeroClickCenter).onClick = ClickCenter;
        UIEventListener.Get(mHeroClickRight).onClick = ClickRight;
        UIEventListener.Get(mHeroClickCenter).onPress = OnPressCenter;
        UIEventListener.Get(mHeroHint).onClick = OnClickHint;

        UIEventListener.Get(mNovicePack).onClick = OnClickNovicePack;
        UIEventListener.Get(mBaoshi).onClick = OnClickBaoshiPack;

        UIEventListener.Get(mSuitGift).onClick = OnClickSuitGift;
        UIEventListener.Get(mGameLabel).onClick = OnClickFightLabel;

        UIEventListener.Get(mExchange).onClick = OnClickExchange;

        UIEventListener.Get(mYouxicaidan).onClick = OnClickYouxicaidan;
        
    }

    /// <summary>
    /// Removes each event name with the same handler RisEventListener registered and clears the
    /// NGUI click and press delegates; it reads the widget fields, so it must run before Destroy
    /// nulls them.
    /// </summary>
    private void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PowerChange", OnPowerChange);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_VipChange", OnVipChange);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_OccChange", OnOccChange);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", GetMoney);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainCityRoleLoadOver", SetTarget);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_QuitGame", OnQuitGame);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ChangeName", ChangeName);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_UserUserBuyGift", OnRefreshPack);

        UIEventListener.Get(mBtnFight).onClick = null;
        UIEventListener.Get(mBackPack.gameObject).onClick = null;
        UIEventListener.Get(mShop.gameObject).onClick = null;
        UIEventListener.Get(mAdjustments.gameObject).onClick = null;
        UIEventListener.Get(mSignin).onClick = null;
        UIEventListener.Get(mGoldShop).onClick = null;
        UIEventListener.Get(mDiamondShop).onClick = null;
        UIEventListener.Get(mVip).onClick = null;
        UIEventListener.Get(mTasks).onClick = null;
        UIEventListener.Get(mOnline).onClick = null;
        UIEventListener.Get(mFormation).onClick = null;
        UIEventListener.Get(mLottery).onClick = null;
        UIEventListener.Get(mCompose).onClick = null;
        UIEventListener.Get(mGrownup).onClick = null;
        UIEventListener.Get(mHeroClickLeft).onClick = null;
        UIEventListener.Get(mHeroClickCenter).onClick = null;
        UIEventListener.Get(mHeroClickRight).onClick = null;
        UIEventListener.Get(mHeroClickCenter).onPress = null;
        UIEventListener.Get(mHeroHint).onClick = null;

        UIEventListener.Get(mNovicePack).onClick = null;
        UIEventListener.Get(mBaoshi).onClick = null;
        UIEventListener.Get(mSuitGift).onClick = null;
        UIEventListener.Get(mGameLabel).onClick = null;
        UIEventListener.Get(mExchange).onClick = null;

        UIEventListener.Get(mYouxicaidan).onClick = null;
    }

    /// <summary>
    /// Handler for Event_QuitGame: with the charge switch at 1 the end-of-package panel opens
    /// instead of leaving through the SDK.
    /// </summary>
    void OnQuitGame(object obj)
    {
        //新手限时礼包开启
        if (GameConfig.GetChargeSuper() == 1)
        {
            EndNovicePackageController.getInstance().InitUI();
        }
        else
        {
            CSharpRoot.Instance.SdkExit();
        }
    }

    /// <summary>
    /// Handler for Event_MainPropertyChange; both labels are refreshed from the main role whatever
    /// the argument holds.
    /// </summary>
    void GetMoney(object ary)
    {
        int coins = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        mCoinLabel.text = IHelp.GetNumFormat(coins);

        int golds = ServiceManager.ServiceScene.GetMainRole().GetGold();
        mGoldLabel.text = IHelp.GetNumFormat(golds);
    }

    void OnClickFight(GameObject go)
    {
        mClickPs.Play();
        // The panel opens 0.2 s later so the particle can start playing first.
        CSharpEnumerator.Instance.YieldReturn(0.2f, DelayOpenFight);
    }

    void DelayOpenFight()
    {
        // Skips opening when transform is null by the time the delay ends.
        if (transform == null)
        {
            return;
        }
        CarbonController.getInstance().InitUI();

        CSharpRoot.Instance.SendEvent("event_022");
    }

    void OnClickKnapsack(GameObject go)
    {
        BackpackController.getInstance().InitUi();
    }

    void OnClickShop(GameObject go)
    {
        // The tab is set before InitUI so the shop opens on tab 1.
        ShopController.getInstance().SetTab(1);
        ShopController.getInstance().InitUI();
    }

    void OnClickAdjustments(GameObject go)
    {
        AdjustmentsController.getInstance().InitUi();
    }

    void OnClickSignin(GameObject go)
    {
        SigninController.getInstance().InitUI();
    }

    void OnClickGoldShop(GameObject go)
    {
        GoldShopController.getInstance().InitUi();
        // The event is sent after the panel is opened.
        CSharpRoot.Instance.SendEvent("event_019");
    }

    void OnClickDiamondShop(GameObject go)
    {
        DiamondShopController.getInstance().InitUi();
        CSharpRoot.Instance.SendEvent("event_020");
    }

    void OnClickVip(GameObject go)
    {
        VipController.getInstance().InitUI();
    }

    void OnClickTasks(GameObject go)
    {
        TasksController.getInstance().InitUi();
    }

    /// <summary>
    /// With time at 0 or below one award is consumed: AwardNum 3 becomes 2 and the label shows 2;
    /// AwardNum 1 becomes 0 without a label update and ResetTimeAndReward runs. Coins come from
    /// Random.Range(30, 50), which for integers yields 30 to 49. With time left, the reply depends
    /// on GameConfig.GetGreenVersions.
    /// </summary>
    void OnClickOnline(GameObject go)
    {
        int time = OnlineAwardController.getInstance().GetTime();
        if (time <= 0)
        {
            if (OnlineAwardController.getInstance().AwardNum == 1)
            {
                --OnlineAwardController.getInstance().AwardNum;
            }
            else
            {
                mOnlineLabel2.text = string.Format(TextItemManager.getInstance().GetText("onlineawardnum"), --OnlineAwardController.getInstance().AwardNum);
            }
            if (OnlineAwardController.getInstance().AwardNum == 0)
            {
                OnlineAwardController.getInstance().ResetTimeAndReward();
            }
            
            int randem = UnityEngine.Random.Range(30, 50);
            ServiceManager.ServiceScene.GetMainRole().AddCoin(randem);
            // The effect object is activated before its particle is played.
            GameObject awardobj = transform.FindChild("content/RC/content/items04/Effect").gameObject;
            awardobj.SetActive(true);
            ParticleSystem com = transform.FindChild("content/RC/content/items04/Effect/bao 2").GetComponent<ParticleSystem>();
            com.Play();
            MsgHintController.getInstance().Hint(string.Format(TextItemManager.getInstance().GetText("task_hint_get_hint2"), randem));
        }
        else
        {
            if (GameConfig.GetGreenVersions() == GreenVersions.All)
            {
                MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("boxonlinecooling"));
            }
            else
            {
                NotDiamondshopController.getInstance().SetType(2);
                NotDiamondshopController.getInstance().InitUI();
            }
        }
    }

    void OnClickFormation(GameObject go)
    {
        // Type 1 is set before InitUI.
        TeamFormationController.getInstance().SetType(1);
        TeamFormationController.getInstance().InitUI();
    }

    void OnClickLottery(GameObject go)
    {
        LotteryController.getInstance().InitUI();
    }

    void OnClickCompose(GameObject go)
    {
        ComposeController.getInstance().InitUI(); 
    }

    void OnClickGrownUp(GameObject go)
    {
        // Get-in type 2 is set before InitUI.
        HeroInfoController.getInstance().SetGetInType(2);
        HeroInfoController.getInstance().InitUI();
    }

    void OnClickNovicePack(GameObject go)
    {
        // Same CheckSuitLimit test FreshPack uses to show this slot; when it fails, a hint is
        // shown instead.
        if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimit())
        {
            SuitgiftbagController.getInstance().InitUI();
        }
        else
        {
            string text = TextItemManager.getInstance().GetText("suitgift_limit");
            MsgHintController.getInstance().Hint(text);
        }
    }

    void OnClickBaoshiPack(GameObject go)
    {
        // The tab must be set before InitUI.
        GiftShoppingController.getInstance().SetGiftShopTab(1010);
        GiftShoppingController.getInstance().InitUI();
    }

    void OnClickSuitGift(GameObject go)
    {
        // Opens on the first gift shop id; an empty list makes the index throw.
        List<int> allGiftShopId = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
        GiftShoppingController.getInstance().SetGiftShopTab(allGiftShopId[0]);
        GiftShoppingController.getInstance().InitUI();
    }

    void OnClickExchange(GameObject go)
    {
        ExchangeController.getInstance().InitUI();
    }

    void OnClickFightLabel(GameObject go)
    {
        // The event is sent whether or not the label is unlocked.
        CSharpRoot.Instance.SendEvent("event_021");
        List<int> missionStatus = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        bool isOK = false;
        if (missionStatus[0]>2)
        {
            isOK = true;
        }
        else if (missionStatus[0] == 2 && missionStatus[1] >= 3)
        {
            isOK = true;
        }
        if (isOK)
        {
            CarbonLabelController.getInstance().InitUI();
        }
        else
        {
            string text = TextItemManager.getInstance().GetText("guidelab_unlockhint");
            MsgHintController.getInstance().Hint(text);
        }
    }

    /// <summary>
    /// Handler for Event_MainCityRoleLoadOver: resetting index to 0 and the rotation to identity
    /// keeps slot 0 in front and index in step with the scene; loading mRoles lets the carousel
    /// respond.
    /// </summary>
    public void SetTarget(object go)
    {
        index = 0;
        mTarget = GameObjectTool.Find("Scene/center/center");
        mTarget.transform.localRotation = Quaternion.identity;
        mRoles = MainCityController.getInstance().GetHeros();
        mHeroHint.gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps one slot back with wrap-around: 0 goes to 2, 1 to 0, 2 to 1. isChange is set here and
    /// cleared by GetHeroClick or Resume.
    /// </summary>
    private void ClickLeft(GameObject go)
    {
        if (isChange)
        {
            return;
        }
        isChange = true;
        int pos = index;
        if (pos == 0)
        {
            pos = 2;
        }
        else
        {
            pos--;
        }
        GetHeroClick(pos);
    }

    /// <summary>
    /// Steps one slot forward with wrap-around: 2 goes to 0, 0 to 1, 1 to 2.
    /// </summary>
    private void ClickRight(GameObject go)
    {
        if (isChange)
        {
            return;
        }
        isChange = true;
        int pos = index;
        if (pos == 2)
        {
            pos = 0;
        }
        else
        {
            pos++;
        }

        GetHeroClick(pos);
    }

    /// <summary>
    /// Passing the current slot makes GetHeroClick play the pose or show the hint without rotating.
    /// </summary>
    private void ClickCenter(GameObject go)
    {
        if (isChange)
        {
            return;
        }
        isChange = true;
        GetHeroClick(index);
    }
    /// <summary>
    /// The press records the start and the release the end; start minus end above 100 pixels on x,
    /// a drag to the left, counts as right, below -100 counts as left, and smaller moves do nothing
    /// here.
    /// </summary>
    private void OnPressCenter(GameObject go, bool flag)
    {
        if(flag)
        {
            mDragStart = Input.mousePosition;
        }
        else
        {
            mDragOver = Input.mousePosition;
            Vector3 vec = mDragStart - mDragOver;
            if (vec.x > 100)
            {
                ClickRight(null);
            }
            else if(vec.x < -100)
            {
                ClickLeft(null);
            }
        }
    }
    /// <summary>
    /// Opens formation while any NPC is outside the formation, otherwise the shop on tab 2.
    /// </summary>
    private void OnClickHint(GameObject go)
    {
        int num = ServiceManager.ServiceScene.GetMainRole().GetUnFormationNpc().Count;
        if (num > 0)
        {
            OnClickFormation(null);
        }
        else
        {
            ShopController.getInstance().SetTab(2);
            ShopController.getInstance().InitUI();
        }
    }

    /// <summary>
    /// For the current slot it poses the hero or shows the hint and clears isChange at once. Moving
    /// to the next slot (index + 1 mod 3) adds 120 degrees on y and moving to the previous one
    /// subtracts 120, both from the current rotation, e.g. index 2 to 0 at y 240 aims for 360.
    /// </summary>
    private void GetHeroClick(int pos)
    {
        if (mRoles == null)
        {
            isChange = false;
            return;
        }
        mHeroHint.SetActive(false);
        if (pos == index)
        {
            if (!mRoles[pos].name.Contains("left"))
            {
                TeamRolePose rolePos = mRoles[pos].GetComponent<TeamRolePose>();
                if(!rolePos.GetPlayPosing())
                {
                    rolePos.PlayPose();
                }
            }
            else
            {
                mHeroHint.SetActive(true);
            }
            isChange = false;
            return;
        }
        /////共9种状态
        if (index == 0)
        {
            if (pos == 1)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y += 120;
            }
            else if (pos == 2)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y -= 120;
            }
        }
        else if (index == 1)
        {
            if (pos == 0)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y -= 120;
            }
            else if (pos == 2)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y += 120;
            }
        }
        else if (index == 2)
        {
            if (pos == 0)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y += 120;
            }
            else if (pos == 1)
            {
                mTargetRotation = mTarget.transform.localRotation.eulerAngles;
                mTargetRotation.y -= 120;
            }
        }

        // The sound component is on only during the rotation; Resume switches it off.
        mHeroClickCenter.GetComponent<UIPlaySound>().enabled = true;
        // The rotation takes 1 s, and Resume is queued for 1.2 s, so it finishes before isChange
        // clears.
        iTween.RotateTo(mTarget, iTween.Hash("rotation", mTargetRotation, "time", 1f, "easetype", "linear"));
        // index changes at once, before the rotation ends, and is passed on to MainCityController.
        index = pos;
        MainCityController.getInstance().SetIndex(index);
        CSharpEnumerator.Instance.YieldReturn(1.2f, Resume);
    }

    /// <summary>
    /// Returns before clearing isChange when transform is null or mRoles is empty; otherwise the
    /// front hero poses unless it is already posing, or the hint appears for a "left" slot.
    /// </summary>
    void Resume()
    {
        if (transform == null || mRoles.Count == 0)
        {
            return;
        }
        isChange = false;
        mHeroClickCenter.GetComponent<UIPlaySound>().enabled = false;
        if (!mRoles[index].name.Contains("left"))
        {
            TeamRolePose rolePos = mRoles[index].GetComponent<TeamRolePose>();
            if(!rolePos.GetPlayPosing())
            {
                rolePos.PlayPose();
            }
        }
        else
        {
            mHeroHint.SetActive(true);
        }
    }

    /// <summary>
    /// The MainCityMono is created and registered only on the first call; each call collects the
    /// children Level1 to Level3 (i from 1 to 3) and passes them with the heroes to Init. A missing
    /// child adds null to the list.
    /// </summary>
    public void ShowLevel(List<Transform> heros)
    {        
        if (mMainCityMono == null)
        {
            mMainCityMono = new MainCityMono();
            mMainCityMono.ClassName = "MainCityMono";
            SceneScriptManager.Reg(mMainCityMono);
        }
       
        List<Transform> levels = new List<Transform>();
        for (int i = 1; i < 4; i++)
        {
            Transform tmp = transform.FindChild("content/CC/content/Level" + i);
            levels.Add(tmp);
        }
        mMainCityMono.Init(levels, heros);
    }

    /// <summary>
    /// Unregisters the MainCityMono, then runs RemoveListener while the widget fields are still
    /// set, clears references and finally calls the base Destroy.
    /// </summary>
    public override void Destroy()
    {
        if (mMainCityMono != null)
        {
            SceneScriptManager.UnReg(mMainCityMono);
            mMainCityMono = null;
        }
        RemoveListener();
        mBackPack = null;
        mShop = null;
        mAdjustments = null;
        mSignin = null;
        mGoldShop = null;
        mDiamondShop = null;
        mVip = null;
        mTasks = null;
        mBtnFight = null;
        mFormation = null;
        mLottery = null;
        mCompose = null;
        mCoinLabel = null;
        mGoldLabel = null;
        mUserNameLabel = null;
        mVipSprite = null;
        mUserFightLabel = null;
        mUserIcon = null;
        mSuitGift = null;
        base.Destroy();
    }
}
