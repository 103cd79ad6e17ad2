/*
 * Drives a VIP screen: four VIP pages, cloned from a template and placed 1200 units apart in a
 * grid, are paged by moving the grid's local x between 0 and -3600 with the arrow buttons or a
 * horizontal swipe. Init looks up the widgets and creates the pages before hooking listeners,
 * because the listeners find the pages by the names "1" to "4". The "Event_ShowGetHeroPanel" event
 * swaps the grid for a spinning hero card. Closing the card, by a tap or a 3.5 second timer,
 * either raises the event again while the controller's id list is non-empty, or grants missing
 * sign rewards, restores the grid and re-pages it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIVip : UITop
{
    //vip
    UIScrollView mScrollView;
    UIScrollBar mScrollBar;
    GameObject mLbtn;
    GameObject mRbtn;
    Transform mVipItem;
    GameObject mVipli;
    Transform mVip;
    int mCurrentVip;
    /// <summary>
    /// Local x of the page grid, kept a multiple of 1200 from 0 (first page) to -3600 (fourth
    /// page); the arrow buttons' visibility follows it.
    /// </summary>
    int mXpos;
    Vector3 mDragStart;
    Vector3 mDragOver;

    Transform mGetItemPanel;
    Transform mNameLabel;

    GameObject mHint;
    GameObject mEffect;
    GameObject mEffect2;
    Transform mModel;

    Dictionary<int, DetailShopVip> mShopVips;

    VipMono mVipMono;
    ParticleSystem mPs;

    int mid;
    List<int> mListid;
    /// <summary>
    /// VIP levels whose success hint has already been shown by this instance, so each level's big
    /// hint appears at most once.
    /// </summary>
    List<int> mShownVips;
    int pos;

    bool isLeft;
    bool isRight;

    /// <summary>
    /// Set by the first reward grant in CloseHint and never cleared here, so the reward-icon flash
    /// runs once per instance.
    /// </summary>
    bool isShowPanelfalse;
    // counts the hero cards closed, so that a card's timer closes only its own card
    int mHintShown;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mScrollView = transform.FindChild("content/CC/content/scrollview").GetComponent<UIScrollView>();
        // The scroll panel's sort order is set first and then handed to the controller, so the
        // controller gets the value this screen assigned.
        SetSortOrder(mScrollView.panel);
        VipController.getInstance().SetSortOrder(mScrollView.panel.sortingOrder);

        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        mScrollBar.value = 0f;
        mVipItem = mScrollView.transform.FindChild("uigrid");
        mVipli = mVipItem.transform.FindChild("vip").gameObject;

        mLbtn = transform.FindChild("content/CC/content/btn/Lbtn").gameObject;
        mRbtn = transform.FindChild("content/CC/content/btn/Rbtn").gameObject;
        mGetItemPanel = transform.FindChild("content/CC/content/getcomposepanel");
        mModel = mGetItemPanel.FindChild("model");
        mNameLabel = mGetItemPanel.FindChild("label");
        mHint = mGetItemPanel.FindChild("hint").gameObject;
        mEffect = mGetItemPanel.FindChild("effect").gameObject;
        mEffect2 = mGetItemPanel.FindChild("Effect").gameObject;
        mPs = transform.FindChild("content/CC/content/Effect").GetComponent<ParticleSystem>();

        mShownVips = new List<int>();
        mListid = VipController.getInstance().GetListid();

        // The helper is registered with the scene script manager and given the particle system;
        // ShowEffect forwards to it, and Destroy unregisters it.
        mVipMono = new VipMono();
        mVipMono.ClassName = "VipMono";
        SceneScriptManager.Reg(mVipMono);
        mVipMono.Init(mPs);

        mGetItemPanel.gameObject.SetActive(false);
        mLbtn.gameObject.SetActive(true);
        mRbtn.gameObject.SetActive(true);

        mEffect.SetActive(false);
        mEffect2.SetActive(false);

        isLeft = false;
        isRight = false;

        isShowPanelfalse = false;

        mShopVips = new Dictionary<int, DetailShopVip>();

        // Runs before CreateShopVip; it only moves the grid object and toggles the buttons, so the
        // pages need not exist yet.
        GridPos();

        CreateShopVip();
        // Must follow CreateShopVip: the listeners look up children "1" to "4", which exist only
        // once the pages are cloned and named.
        RisEventListener();
    }

    private void GridPos()
    {
        // Picks the starting page from the VIP level: level n moves the grid to -1200*n, so level
        // 2 gives -2400 and brings page "3" (local x 2400) to the origin. Level 4 is clamped to
        // -3600, the last page. Zero-time tweens make the jump immediate.
        mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        if (mCurrentVip == 0)
        {
            mXpos = 0;
            mLbtn.gameObject.SetActive(false);
            mRbtn.gameObject.SetActive(true);
        }
        else if (mCurrentVip == 4)
        {
            mXpos = -3600;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));
            mLbtn.gameObject.SetActive(true);
            mRbtn.gameObject.SetActive(false);
        }
        else
        {
            mXpos = -1200 * mCurrentVip;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));
            mLbtn.gameObject.SetActive(true);
            mRbtn.gameObject.SetActive(mCurrentVip != 3);
        }

        // A non-zero page index from the controller overrides the VIP-based position. Only index 3
        // changes the buttons here; other values keep the visibility set above.
        pos = VipController.getInstance().GetVipPos();
        if (pos != 0)
        {
            mXpos = -1200 * pos;
            iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 0, "islocal", true));

            if (mXpos == -3600 || pos == 3)
            {
                mLbtn.gameObject.SetActive(true);
                mRbtn.gameObject.SetActive(false);
            }
        }
    }

    void RisEventListener()
    {
        UIEventListener.Get(mLbtn).onClick = LeftBtn;
        UIEventListener.Get(mRbtn).onClick = RightBtn;

        for (int i = 1; i < 5; i++)
        {
            UIEventListener.Get(mVipItem.transform.FindChild(i + "").gameObject).onPress = OnPressCenter;
        }

        IClientEventManager.ClientDispatcher.AddEventListener("Event_ShowGetHeroPanel", ShowGetHeroPanel);
        UIEventListener.Get(mHint).onClick = CloseHint;
    }
    void RemoveListener()
    {
        UIEventListener.Get(mLbtn).onClick = null;
        UIEventListener.Get(mRbtn).onClick = null;

        for (int i = 1; i < 5; i++)
        {
            UIEventListener.Get(mVipItem.transform.FindChild(i + "").gameObject).onPress = null;
        }

        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ShowGetHeroPanel", ShowGetHeroPanel);
        UIEventListener.Get(mHint).onClick = null;
    }

    /// <summary>
    /// The event argument is ignored; the hero id comes from the controller.
    /// </summary>
    void ShowGetHeroPanel(object obj)
    {
        PlayerUpgradeSuccessedSound();

        mNameLabel.gameObject.SetActive(false);
        mVipItem.gameObject.SetActive(false);
        mGetItemPanel.gameObject.SetActive(true);
        GameObject card = mGetItemPanel.transform.FindChild("card").gameObject;
        // A one-second spin to y 1800, five full turns, ending face-on; Show is queued at 1.2
        // seconds so the name and hint appear after the spin.
        iTween.RotateTo(card, iTween.Hash("y", 1800, "time", 1.0f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
        mEffect.SetActive(true);
        mEffect2.SetActive(true);
        CSharpEnumerator.Instance.YieldReturn(1.2f, Show);
        
        mid = VipController.getInstance().Getid();
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mid);
        mGetItemPanel.transform.FindChild("card/name").GetComponent<UILabel>().text = data.name;
        mGetItemPanel.transform.FindChild("card/pic").GetComponent<AsynTexture>().ClearData();
        mGetItemPanel.transform.FindChild("card/pic").GetComponent<AsynTexture>().SetData(data.modelicon, Vector3.one);
        mGetItemPanel.transform.FindChild("card/power").GetComponent<UILabel>().text = LHelp.GetHeroPower(data.attack, data.hp) + "";
        mNameLabel.FindChild("name").GetComponent<UILabel>().text = data.name;
        List<GameObject> starList = new List<GameObject>();
        // Six star objects; star i+1 is lit while i is below quality, so quality 3 lights stars 1
        // to 3 and any quality over 6 lights all six.
        for (int i = 1; i < 7; i++)
        {
            starList.Add(mGetItemPanel.transform.FindChild("card/stars/" + i).gameObject);
        }
        int q = data.quality;
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(i < q);
        }
        
        // Captures the close counter so the delayed close applies only to this card; see
        // closeHintTime.
        int shown = mHintShown;
        CSharpEnumerator.Instance.YieldReturn(3.5f, () => closeHintTime(shown));
    }

    public void ShowEffect(AsynTexture texture, string name)
    {
        mVipMono.Add(texture, name);
    }

    public void Show()
    {
        // Runs from a delayed callback, so it does nothing if the UI root is gone. VIP levels 1 to
        // 4 each pick a title text; any other level formats the success text with an empty string.
        if (UIRoot != null)
        {
            mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
            string s = TextItemManager.getInstance().GetText("buy_vip_success");
            string s2 = string.Empty;
            if (mCurrentVip == 1)
            {
                s2 = TextItemManager.getInstance().GetText("vip_xinshouzhanshen");
            }
            else if (mCurrentVip == 2)
            {
                s2 = TextItemManager.getInstance().GetText("vip_jianxizhanshen");
            }
            else if (mCurrentVip == 3)
            {
                s2 = TextItemManager.getInstance().GetText("vip_zhuanjiazhanshen");
            }
            else if (mCurrentVip == 4)
            {
                s2 = TextItemManager.getInstance().GetText("vip_dashizhanshen");
            }
            string str = string.Format(s, s2);
            mNameLabel.gameObject.SetActive(true);
            mEffect2.SetActive(false);
            if (!mShownVips.Contains(mCurrentVip))
            {
                MsgHintController.getInstance().BigHint(str);
                mShownVips.Add(mCurrentVip);
            }
        }
    }

    void closeHintTime(int shown)
    {
        // A tap on the hint increments mHintShown before the timer fires. Example: the card shown
        // at counter 0 is tapped, the counter becomes 1 and the next card captures 1; when the
        // first timer fires with 0 it returns, so the second card isn't cut short.
        if (transform == null || shown != mHintShown)
        {
            return;
        }
        CloseHint(null);
    }

    void CloseHint(GameObject go)
    {
        mHintShown++;
        mEffect.SetActive(false);
        mEffect2.SetActive(false);
        // While the controller's id list is non-empty, closing raises the show event again with
        // the current VIP level, so another card is shown instead of the grid.
        if (mListid.Count > 0)
        {
            int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_ShowGetHeroPanel", vip);
        }
        else
        {
            if (!isShowPanelfalse)
            {
                isShowPanelfalse = true;
                ShowPanelfalse();
                CSharpEnumerator.Instance.YieldReturn(0.3f, ShowPaneltrue);
            }

            // Shop page entries are refreshed before rewards are granted and the grid is shown
            // again.
            foreach (DetailShopVip dsv in mShopVips.Values)
            {
                dsv.Reuse();
            }
            List<string> listsign = ServiceManager.ServiceScene.GetMainRole().GetSign();
            if (listsign.Count != 0)
            {
                int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
                // The last sign entry has the form "a-b" and its first number sets how many days
                // are checked; int.Parse throws if that part isn't a number.
                int index = listsign.Count - 1;
                string s = listsign[index];
                string[] a = s.Split('-');
                int sum = int.Parse(a[0]);
                // Grants each missing day and VIP level pair. Example: last entry "2-1" at VIP 2
                // checks "1-1", "1-2", "2-1" and "2-2"; a missing "1-2" is marked and granted from
                // the VIP config key "2-1", because the config key puts the level first and the
                // day second.
                for (int i = 1; i <= sum; i++)
                {
                    for (int j = 1; j <= vip; j++)
                    {
                        if (!(listsign.Contains(i + "-" + j)))
                        {
                            // The effect icon always comes from the current VIP level's page,
                            // whichever level j is being granted.
                            AsynTexture texture = mVipItem.transform.FindChild(vip + "/info/d/" + i + "/icon").GetComponent<AsynTexture>();
                            ServiceManager.ServiceScene.GetMainRole().MarkSign(i + "-" + j);
                            VipData data = ConfigManager.Instance.VipConfigClass.GetVipData(j + "-" + i);
                            if (data.item1 == SignInConfig.GOLD_ID)
                            {
                                ServiceManager.ServiceScene.GetMainRole().AddGold(data.num);
                                VipController.getInstance().ShowVipEffect(texture, TextItemManager.getInstance().GetText("diamond"));
                            }
                            else if (data.item1 == SignInConfig.COIN_ID)
                            {
                                ServiceManager.ServiceScene.GetMainRole().AddCoin(data.num);
                                VipController.getInstance().ShowVipEffect(texture, TextItemManager.getInstance().GetText("gold"));
                            }
                            else if (data.item1 == 4000007)
                            {
                                OccData o = ConfigManager.Instance.OccConfigClass.GetOccData(data.item1);
                                ServiceManager.AddOcc(data.item1);
                                VipController.getInstance().ShowVipEffect(texture, o.name);
                            }
                            else
                            {
                                ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.item1);
                                ServiceManager.AddItem(data.item1, data.num);
                                VipController.getInstance().ShowVipEffect(texture, item.name);
                            }
                        }
                    }
                }
            }
            mVipItem.gameObject.SetActive(true);
            mGetItemPanel.gameObject.SetActive(false);
            // Re-pages the grid from the VIP level, which may have changed since Init.
            GridPos();

            // In the try-baby flow, closing the card also closes this UI, unpauses the game and
            // dispatches the follow-up event.
            if (VipController.getInstance().GetTryBaby())
            {
                UIManager.CloseUI("force/ui/vipui/vipui");
                IHelp.SetGamePause(false);
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_VipTryBabyGet", null);
            }
        }
    }

    void OnPressCenter(GameObject go, bool flag)
    {
        if (flag)
        {
            mDragStart = Input.mousePosition;
        }
        else
        {
            mDragOver = Input.mousePosition;

            // Start minus end: a swipe to the left of more than 100 pixels pages right. Example:
            // press at x 500, release at 350 gives 150, so RightBtn runs. Smaller moves do
            // nothing.
            Vector3 delta = mDragStart - mDragOver;
            if (delta.x > 100f)
            {
                RightBtn(null);
            }
            else if (delta.x < -100f)
            {
                LeftBtn(null);
            }
        }
    }

    //VIP
    void CreateShopVip()
    {
        for (int i = 1; i < 5; i++)
        {
            // Pages are clones of the template, named "1" to "4" and placed at local x 0, 1200,
            // 2400 and 3600. The dictionary Add throws if this runs twice on one instance.
            GameObject newVip1 = GameObjectTool.Instantiate(mVipli);
            newVip1.SetActive(true);
            newVip1.name = i + "";
            int t = 0;
            if (i == 1)
            {
                t = 0;
            }
            else
            {
                t = (i - 1) * 1200;
            }

            Vector3 v3 = new Vector3(t, 0, 0);
            newVip1.transform.parent = mVipItem;
            newVip1.transform.localPosition = v3;
            newVip1.transform.localScale = Vector3.one;

            mShopVips.Add(i, DetailShopVip.CreateDetailShopVip(i, newVip1));
            Debug.Log("shop vip count :" + mShopVips.Count);
        }
    }

    void LeftBtn(GameObject go)
    {
        // Already at the first page; moving on would push past x 0.
        if (mXpos >= 0)
        {
            return;
        }
        mXpos += 1200;
        iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 1, "islocal", true));
        if (mXpos == 0)
        {
            mLbtn.gameObject.SetActive(false);
            mRbtn.gameObject.SetActive(true);
        }
        else
        {
            mLbtn.gameObject.SetActive(true);
            mRbtn.gameObject.SetActive(true);
        }
    }
    void RightBtn(GameObject go)
    {
        // Already at the last page at -3600.
        if (mXpos <= -3600)
        {
            return;
        }

        mXpos -= 1200;
        iTween.MoveTo(mVipItem.gameObject, iTween.Hash("x", mXpos, "time", 1, "islocal", true));
        if (mXpos == -3600)
        {
            mLbtn.gameObject.SetActive(true);
            mRbtn.gameObject.SetActive(false);
        }
        else
        {
            mLbtn.gameObject.SetActive(true);
            mRbtn.gameObject.SetActive(true);
        }
    }

    void ISLeft()
    {
        mLbtn.gameObject.SetActive(false);
        mRbtn.gameObject.SetActive(true);
    }

    void ISRight()
    {
        mLbtn.gameObject.SetActive(true);
        mRbtn.gameObject.SetActive(false);
    }

    void ShowPanelfalse()
    {
        // Called through a delayed callback as well, so it returns if this screen's object has
        // already been destroyed.
        if (transform == null)
        {
            return;
        }

        for (int i = 1; i < 5; i++)
        {
            mVipItem.transform.FindChild(i + "/reward/icon").gameObject.SetActive(false);
            mVipItem.transform.FindChild(i + "/reward/panel").gameObject.SetActive(false);
            mVipItem.transform.FindChild(i + "/reward/panel/num").gameObject.SetActive(false);
        }
    }

    void ShowPaneltrue()
    {
        if (transform == null)
        {
            return;
        }

        for (int i = 1; i < 5; i++)
        {
            mVipItem.transform.FindChild(i + "/reward/icon").gameObject.SetActive(true);
            mVipItem.transform.FindChild(i + "/reward/panel").gameObject.SetActive(true);
            mVipItem.transform.FindChild(i + "/reward/panel/num").gameObject.SetActive(true);
        }
    }

    public void PlayerUpgradeSuccessedSound()
    {
        AudioSource aus = transform.FindChild("content/CC").GetComponent<AudioSource>();
        // Plays only when an AudioSource is present and the sound setting returns 1.
        if (aus != null && IHelp.GetSound() == 1)
        {
            aus.PlayDelayed(0);
        }
    }

    public override void Destroy()
    {

        if (mVipMono != null)
        {
            SceneScriptManager.UnReg(mVipMono);
            mVipMono = null;
        }
        for (int i = 1; i < 5; i++)
        {
            // Keys 1 to 4 are the pages created in CreateShopVip; a missing key would throw here.
            mShopVips[i].Destroy();
            mShopVips[i] = null;
        }
        RemoveListener();
        mScrollView = null;
        mScrollBar = null;
        mLbtn = null;
        mRbtn = null;
        mVipItem = null;
        mVipli = null;
        mVip = null;
        base.Destroy();
        // Runs after base.Destroy so the game is unpaused even when the screen is closed during
        // the try-baby flow.
        if (VipController.getInstance().GetTryBaby())
        {
            IHelp.SetGamePause(false);
        }
    }

}
