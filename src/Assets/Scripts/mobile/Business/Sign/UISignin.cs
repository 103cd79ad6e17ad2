/*
 * Builds the daily sign-in panel and updates the consecutive sign-in count. Init registers a
 * SignMono with SceneScriptManager for reward effects. It then shows the day-seven reward for the
 * role's VIP level and compares today's weekday with the last sign-in weekday to advance or reset
 * the streak. The result is written back to the role, seven rows are built from a template, and
 * the close button and reward frame get click handlers. ShowEffect forwards to the SignMono, and
 * Destroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 签到界面
/// </summary>
public class UISignin : UIBase
{
    GameObject mClose;
    GameObject mCloseBtn;

    UIScrollView mScrollView;
    UIScrollBar mScrollBar;

    Transform mSigninGrid;
    Transform mSigninItem;
    GameObject mSigninLi;
    UILabel mDay;
    int mConSign;
    /// <summary>
    /// Sign-in keys stored on the role, in the form "day-vip" such as "7-3".
    /// </summary>
    List<string> mSignList;

    GameObject kuang;
    UISprite mkuang;
    UISprite mkuangbg;
    AsynTexture mIcon;
    UILabel mNum;

    Transform mYetget;
    string msign;

    /// <summary>
    /// mlastweek and mnowweek hold weekdays as 1 for Monday through 7 for Sunday.
    /// </summary>
    int mCurrVip;
    string mLastWeek;
    int mlastweek;
    string mNowWeek;
    int mnowweek;
    ParticleSystem mPs;

    SignMono mSignMono;

    public override void OnInit()
    {
        base.OnInit();

        Init();
    }

    private void Init()
    {
        

        // Registered here and unregistered in Destroy. Its Init needs the particle system, so that
        // call waits until mPs is found.
        mSignMono = new SignMono();
        mSignMono.ClassName = "SignMono";
        SceneScriptManager.Reg(mSignMono);

        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        mSigninItem = mScrollView.transform.FindChild("uiGrid");
        mSigninLi = transform.FindChild("content/CC/content/one").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/bg/bg/close").gameObject;
        mClose = transform.FindChild("bg").gameObject;
        mDay = transform.FindChild("content/CC/content/bg/bg/Sprite5/num").GetComponent<UILabel>();

        mIcon = transform.FindChild("content/CC/content/final/icon").GetComponent<AsynTexture>();
        mkuang = transform.FindChild("content/CC/content/final/kuang").GetComponent<UISprite>();
        mkuangbg = transform.FindChild("content/CC/content/final/kuangbg").GetComponent<UISprite>();
        mNum = transform.FindChild("content/CC/content/final/num").GetComponent<UILabel>();
        kuang = transform.FindChild("content/CC/content/final/kuang").gameObject;
        mYetget = transform.FindChild("content/CC/content/final/kuang1");
        mPs = transform.FindChild("content/CC/Effect").GetComponent<ParticleSystem>();
        mSignMono.Init(mPs);

        // Start scrolled to the first row; the streak logic below may later scroll further.
        mScrollBar.value = 0;
        //最后一天的签到
        mCurrVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        // Key of the seventh-day reward for the current VIP level; a role at VIP 3 gets "7-3".
        msign = 7 + "-" + mCurrVip;
        SignData mSigns = ConfigManager.Instance.SignConfigClass.GetSignData(msign);
        // The reward id chooses the icon source. A hero uses its occupation icon and quality, gold
        // and coin use fixed icons with a purple frame, and anything else uses the item config.
        if (mSigns.item == SignInConfig.HERO_ID)
        {
            OccData mOcc = ConfigManager.Instance.OccConfigClass.GetOccData(mSigns.item);
            mIcon.SetData(mOcc.icon, Vector3.one);
            mkuang.spriteName = LHelp.GetFrameSpriteNameByQuality(mOcc.quality);
            mkuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(mOcc.quality);
        }
        else if (mSigns.item == SignInConfig.GOLD_ID)
        {
            string url = "force/icons/item/gold";
            mIcon.SetData(url, Vector3.one);
            mkuang.spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
            mkuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(EnumEquitColor.PURPLE);
        }
        else if (mSigns.item == SignInConfig.COIN_ID)
        {
            string url = "force/icons/item/coin";
            mIcon.SetData(url, Vector3.one);
            mkuang.spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
            mkuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(EnumEquitColor.PURPLE);
        }
        else
        {
            ItemsData mItems = ConfigManager.Instance.ItemsConfigClass.GetItemData(mSigns.item);
            mIcon.SetData(mItems.icon, Vector3.one);
            mkuang.spriteName = LHelp.GetFrameSpriteNameByQuality(mItems.quality);
            mkuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(mItems.quality);
        }
        mNum.text = string.Empty + mSigns.num;

        // The claimed marker starts hidden and is shown only if the role's sign list already holds
        // this day-seven key.
        mYetget.gameObject.SetActive(false);
        mSignList = new List<string>();
        // Replaces the empty list just created with the role's list.
        mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();

        if (mSignList.Contains(msign))
        {
            mYetget.gameObject.SetActive(true);
        }
        
        mConSign = ServiceManager.ServiceScene.GetMainRole().GetContinueSign();

        //计算天数
        mLastWeek = ServiceManager.ServiceScene.GetMainRole().GetLastSign();
        // A stored value that is not an English weekday name leaves mlastweek unchanged, which is
        // 0 on a fresh instance.
        ChangeLastWeek(mLastWeek);
        System.DateTime nowtime = System.DateTime.Now;
        // DayOfWeek.ToString yields English names like "Monday", which match the switch cases in
        // ChangeNowWeek.
        string today = nowtime.DayOfWeek.ToString();
        ChangeNowWeek(today);


        mConSign = ServiceManager.ServiceScene.GetMainRole().GetContinueSign();

        // Only weekdays are compared. For example, Saturday (6) to Sunday (7) gives 1 and extends
        // the streak. Sunday (7) to Monday (1) gives -6, which becomes 1 after adding 7, so the
        // streak also continues. Wednesday (3) to Friday (5) gives 2 and resets the streak. A gap
        // of exactly one week gives 0 and is treated like the same day.
        int days = mnowweek - mlastweek;

        if (days != 0) //不是当天第一次签到的逻辑
        {
            if (mlastweek > mnowweek)
            {
                days += 7;
                if (days == 1)
                {
                    mConSign++;
                    //签到设置日期
                    ServiceManager.ServiceScene.GetMainRole().SetLastSign(today);
                }
                else
                {
                    mConSign = 1;
                    ServiceManager.ServiceScene.GetMainRole().SetFirstSign(today);
                    ServiceManager.ServiceScene.GetMainRole().SetLastSign(today);
                }

            }
            else if (days == 1)
            {
                mConSign++;
                //签到设置
                ServiceManager.ServiceScene.GetMainRole().SetLastSign(today);
            }
            else
            {
                mConSign = 1;
                ServiceManager.ServiceScene.GetMainRole().SetFirstSign(today);
                ServiceManager.ServiceScene.GetMainRole().SetLastSign(today);
            }
            // When the first sign-in day equals today, the role's sign list is cleared, as it is
            // after every reset above.
            if (ServiceManager.ServiceScene.GetMainRole().GetFirstSign() == today) ServiceManager.ServiceScene.GetMainRole().GetSign().Clear();
            // The streak is capped at 7 to match the seven rows.
            if (mConSign > 7)
            {
                mConSign = 7;
            }
            //界面移动位置的逻辑
            if (mConSign == 1)
            {
                mScrollBar.value = 0;
            }
            else
            {
                // The scroll is delayed by 0.5 seconds and done in ShowList; on a first sign-in
                // the list stays at the top.
                CSharpEnumerator.Instance.YieldReturn(0.5f, ShowList);
            }
        }
        //签到 显示签到数
        ServiceManager.ServiceScene.GetMainRole().SetContinueSign(mConSign);
        // When days is 0, the unchanged count is written back as well.
        mDay.text = mConSign + string.Empty;

        SignItem();
        RisEventListener();
    }

    void ShowList()
    {
        // The delayed call can arrive after the panel is gone, so it stops if the transform no
        // longer exists.
        if (transform == null)
        {
            return;
        }
        // Maps streak 1 to 7 onto scroll values 0 to 1: a streak of 4 gives 0.5 and a streak of 7
        // gives 1.
        mScrollBar.value = (1f / 6f) * (mConSign-1);
    }

    public void ShowEffect(AsynTexture texture, string name)
    {
        mSignMono.Add(texture, name);
    }

    private void SignItem()
    {

        // Clones the hidden template seven times and names the rows "1" to "7". Each row is placed
        // 160 units below the previous one, so row 7 sits at y -960. The i == 1 branch gives the
        // same 0 the formula would.
        for (int i = 1; i < 8; i++)
        {
            GameObject go = GameObjectTool.Instantiate(mSigninLi);
            go.SetActive(true);
            go.name = i + string.Empty;
            float height = 0;
            if (i == 1)
            {
                height = 0;
            }
            else 
            {
                height = (i - 1) * (-160);
            }

            Vector3 v = new Vector3(0, height, 8);

            go.transform.parent = mSigninItem;
            go.transform.localPosition = v;
            go.transform.localScale = Vector3.one;
            signin.CreateSignin(i, go);
        }
    }

    /// <summary>
    /// Assignment replaces earlier handlers. The reward frame opens a detail view through Title.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = OnClickClose;
        UIEventListener.Get(kuang).onClick = Title;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(kuang).onClick = null;
    }

    /// <summary>
    /// Reads the reward again from the day-seven key. For gold and coin, the reward amount is
    /// passed as the detail data; for a hero, the item id is passed. Items of type 2 open the
    /// equipment detail, and every other item opens the prop detail.
    /// </summary>
    private void Title(GameObject go)
    {
        SignData mSigns = ConfigManager.Instance.SignConfigClass.GetSignData(msign);

        if (mSigns.item == SignInConfig.GOLD_ID)
        {
            //钻石
            PropDetailController.getInstance().SetType(EnumPropState.COIN);
            PropDetailController.getInstance().SetData(mSigns.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (mSigns.item == SignInConfig.COIN_ID)
        {
            //金币
            PropDetailController.getInstance().SetType(EnumPropState.GOLD);
            PropDetailController.getInstance().SetData(mSigns.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (mSigns.item == SignInConfig.HERO_ID)
        {
            //武将
            PropDetailController.getInstance().SetType(EnumPropState.RES);
            PropDetailController.getInstance().SetData(mSigns.item);
            PropDetailController.getInstance().InitUi();
        }
        else
        {
            ItemsData mItems = ConfigManager.Instance.ItemsConfigClass.GetItemData(mSigns.item);
            //道具
            if (mItems.type == 2)
            {
                EquitmentDetailController.getInstance().SetType(EnumEquipState.NOROLEBAG);
                EquitmentDetailController.getInstance().SetData(mItems.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType(EnumPropState.NORESOURCE);
                PropDetailController.getInstance().SetData(mItems.id);
                PropDetailController.getInstance().InitUi();
            }
        }
    }

    /// <summary>
    /// With a streak of 7 or more, shows the claimed marker, grants the day-seven reward by type
    /// and plays the effect with the reward's name. A shorter streak only opens the matching detail
    /// view.
    /// </summary>
    private void OnGet(GameObject go)
    {
        string signname = 7 + "-" + mCurrVip;
        mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();
        SignData mSigns = ConfigManager.Instance.SignConfigClass.GetSignData(signname);
        if (mConSign >= 7)
        {
            mYetget.gameObject.SetActive(true);
            //领取奖励
            if (mSigns.item == SignInConfig.GOLD_ID)
            {
                //钻石
                ServiceManager.ServiceScene.GetMainRole().AddGold(mSigns.num);
                string m = TextItemManager.getInstance().GetText("diamond");
                SigninController.getInstance().ShowSignEffect(mIcon, m);
            }
            else if (mSigns.item == SignInConfig.COIN_ID)
            {
                //金币
                ServiceManager.ServiceScene.GetMainRole().AddCoin(mSigns.num);
                string m = TextItemManager.getInstance().GetText("gold");
                SigninController.getInstance().ShowSignEffect(mIcon, m);
            }
            else if (mSigns.item == SignInConfig.HERO_ID)
            {
                //武将
                OccData mHero = ConfigManager.Instance.OccConfigClass.GetOccData(mSigns.item);
                ServiceManager.AddOcc(mHero.id);
                SigninController.getInstance().ShowSignEffect(mIcon, mHero.name);
            }
            else
            {
                //道具
                ItemsData mItems = ConfigManager.Instance.ItemsConfigClass.GetItemData(mSigns.item);
                ServiceManager.AddItem(mItems.id, mSigns.num);
                SigninController.getInstance().ShowSignEffect(mIcon, mItems.name);
            }
        }
        else
        {
            if (mSigns.item == SignInConfig.GOLD_ID)
            {
                //钻石
                PropDetailController.getInstance().SetType(EnumPropState.COIN);
                PropDetailController.getInstance().SetData(mSigns.num);
                PropDetailController.getInstance().InitUi();
            }
            else if (mSigns.item == SignInConfig.COIN_ID)
            {
                //金币
                PropDetailController.getInstance().SetType(EnumPropState.GOLD);
                PropDetailController.getInstance().SetData(mSigns.num);
                PropDetailController.getInstance().InitUi();
            }
            else if (mSigns.item == SignInConfig.HERO_ID)
            {
                //武将
                PropDetailController.getInstance().SetType(EnumPropState.RES);
                PropDetailController.getInstance().SetData(mSigns.item);
                PropDetailController.getInstance().InitUi();
            }
            else
            {
                //道具
                PropDetailController.getInstance().SetType(EnumPropState.NORESOURCE);
                PropDetailController.getInstance().SetData(mSigns.item);
                PropDetailController.getInstance().InitUi();
            }
        }
    }

    /// <summary>
    /// 改变最近的一次时间
    /// </summary>
    /// <param name="flag"></param>
    private void ChangeLastWeek(string flag)
    {
        // Unmatched strings fall through the switch and leave mlastweek unchanged.
        switch (flag)
        {
            case "Monday":
                mlastweek = 1;
                break;
            case "Tuesday":
                mlastweek = 2;
                break;
            case "Wednesday":
                mlastweek = 3;
                break;
            case "Thursday":
                mlastweek = 4;
                break;
            case "Friday":
                mlastweek = 5;
                break;
            case "Saturday":
                mlastweek = 6;
                break;
            case "Sunday":
                mlastweek = 7;
                break;
        }

    }
    /// <summary>
    /// 改变当前时间
    /// </summary>
    /// <param name="flag"></param>
    private void ChangeNowWeek(string flag)
    {
        // Same mapping as ChangeLastWeek, written to mnowweek.
        switch (flag)
        {
            case "Monday":
                mnowweek = 1;
                break;
            case "Tuesday":
                mnowweek = 2;
                break;
            case "Wednesday":
                mnowweek = 3;
                break;
            case "Thursday":
                mnowweek = 4;
                break;
            case "Friday":
                mnowweek = 5;
                break;
            case "Saturday":
                mnowweek = 6;
                break;
            case "Sunday":
                mnowweek = 7;
                break;
        }
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI(UIInfo.SignUI);
    }

    public override void Destroy()
    {
        // The null check and reset make a second Destroy call skip the unregistration.
        base.Destroy();
        if (mSignMono != null)
        {
            SceneScriptManager.UnReg(mSignMono);
            mSignMono = null;
        }
    }
}
