/*
 * Shows a holiday gift pack and handles its purchase. Init reads the pack id from
 * HolidaygiftsController. SetData picks the banner, shows the old and new price from charge
 * config, and parses the pack's item string into rewards. FoundItems creates one GiftsItem per
 * reward. The buy button starts a payment, and the "Event_PayCallBack" event grants the rewards
 * when the product matches, shows hints, runs the controller's Pay callback and closes through the
 * same path as the close button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIholidaygifts : UIBase
{
    //贴图
    private GameObject mTexture1;
    private GameObject mTexture2;
    private GameObject mTexture3;
    //关闭按钮
    private GameObject m_CloseBtn;
    private GameObject m_buyBtn;
    
    //价格
    private UILabel m_OldShopLabel;
    private UILabel m_NowShopLabel;

    private bool m_BItemList;

    private int m_Id;
    private ChargeData m_ChargeData;
    private ChargeShopData chargeshopdata;
    //结果集
    private List<CarbonReward> m_ListGiftData;
    private CarbonReward m_CarbonReward;
    //NPC
    private NpcObject m_Npcdata;

    private string m_StrItem;
    private string[] m_Arrs;

    private NpcObject prehero;

    //-------------------道具-------------------
    private GameObject mOneItem;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        mOneItem = transform.FindChild("content/CC/content/one").gameObject;
        mItemsTrans = transform.FindChild("content/CC/content/itemList").transform;

        base.SetSortOrder(mItemsTrans.GetComponent<UIPanel>());
        mTexture1 = transform.FindChild("content/CC/content/textures/Texture 1").gameObject;
        mTexture2 = transform.FindChild("content/CC/content/textures/Texture 2").gameObject;
        mTexture3 = transform.FindChild("content/CC/content/textures/Texture 3").gameObject;
        m_CloseBtn = transform.FindChild("content/CC/content/btn/closebtn").gameObject;
        m_buyBtn = transform.FindChild("content/CC/content/buybtn").gameObject;
        
        m_OldShopLabel = transform.FindChild("content/CC/content/xiangouxia/sprite/before").GetComponent<UILabel>();
        m_NowShopLabel = transform.FindChild("content/CC/content/xiangouxia/sprite/now").GetComponent<UILabel>();
        
        // The list must exist before FoundItems adds to it.
        GiftsItemsList = new List<GiftsItem>();

        m_Id = HolidaygiftsController.getInstance().Id;

        SetData(m_Id);

        FoundItems();
        
        RisEventListener();

        // The build type only changes the buy label text, and for RENBENEX it also hides the price
        // bar.
        switch (GameConfig.GetGreenVersions())
        {
            case GreenVersions.All:
                break;
            case GreenVersions.Macao:
                m_buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = TextItemManager.getInstance().GetText("goumai");
                break;
            case GreenVersions.RENBENEX:
                m_buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = TextItemManager.getInstance().GetText("lingqu");
                transform.FindChild("content/CC/content/xiangouxia").gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 数据
    /// </summary>
    /// <param name="_id"></param>
    private void SetData(int _id)
    {

        // Ids 1025, 1027 and 1028 each show one of three banners. Any other id leaves the banners
        // as the prefab has them.
        if (_id == 1025)
        {
            mTexture1.SetActive(true);
            mTexture2.SetActive(false);
            mTexture3.SetActive(false);
        }
        else if (_id == 1027)
        {
            mTexture1.SetActive(false);
            mTexture2.SetActive(true);
            mTexture3.SetActive(false);
        }
        else if (_id == 1028)
        {
            mTexture1.SetActive(false);
            mTexture2.SetActive(false);
            mTexture3.SetActive(true);
        }

        // Both configs are looked up by the same id, and chargeshopdata later gives the pay id and
        // the shop id.
        m_ChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(_id);
        chargeshopdata = ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(_id);


        m_OldShopLabel.text = string.Format(TextItemManager.getInstance().GetText("beforeprice"), m_ChargeData.saleorig);//礼包原价
        m_NowShopLabel.text = string.Format(TextItemManager.getInstance().GetText("nowprice"), m_ChargeData.sale);//现价

        /////////////////////////道具字符串赋值////////////////////////

        m_ListGiftData = new List<CarbonReward>();

        m_StrItem = m_ChargeData.items;
        // Entries are split by ';' and each entry holds "type,id,num". For example
        // "1,0,500;3,2001,2" gives two rewards. A trailing ';', a non-number or fewer than three
        // fields makes int.Parse or the indexing throw.
        m_Arrs = m_StrItem.Split(';');

        foreach (string gift in m_Arrs)
        {
            CarbonReward reward = new CarbonReward();

            string[] oneGift = gift.Split(',');
            reward.type = int.Parse(oneGift[0]);
            reward.id = int.Parse(oneGift[1]);
            reward.num = int.Parse(oneGift[2]);

            m_ListGiftData.Add(reward);
        }


        
    }

    //--------------------道具
    private Transform mItemsTrans;
    private List<GiftsItem> GiftsItemsList;
    private bool isFoundItems;
    /// <summary>
    /// 找到奖励信息
    /// </summary>
    private void FoundItems()
    {
        // The first call builds the items, and later calls only call GetShowItem on the existing
        // ones.
        if (isFoundItems)
        {
            for (int i = 0; i < GiftsItemsList.Count; i++)
            {
                GiftsItemsList[i].GetShowItem();
            }
            return;
        }
        isFoundItems = true;
        for (int i = 0; i < m_Arrs.Length; i++)
        {
            // Cells are spaced 180 apart from x = -190, so indexes 0, 1 and 2 sit at -190, -10 and
            // 170, all at y 50.
            Vector3 pos = new Vector3(-190f + i * 180f, 50f, 0);
            DragItemData _DragItemData = new DragItemData();
            _DragItemData.position = pos;
            _DragItemData.scale = Vector3.one;
            _DragItemData.parent = mItemsTrans;
            _DragItemData.root = mOneItem;
            _DragItemData.index = i;
            // m_Arrs and m_ListGiftData have the same length, because SetData adds one reward per
            // entry.
            GiftsItemsList.Add(GiftsItem.CreatSendChargeGift(m_ListGiftData[i], _DragItemData));
        }


    }





    /// <summary>
    /// 注册侦听事件
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(m_CloseBtn).onClick = OnClickClose;
        UIEventListener.Get(m_buyBtn).onClick = OnClickBuyBtn;
        // The pay result comes as a global event, so it is removed in RemoveListener when the
        // panel is destroyed.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }
    /// <summary>
    /// 移除侦听事件
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(m_CloseBtn).onClick = null;
        UIEventListener.Get(m_buyBtn).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickClose(GameObject obj)
    {
        // The Close callback runs once and is then cleared, so a later close does not call it
        // again.
        if (HolidaygiftsController.getInstance().Close != null)
        {
            HolidaygiftsController.getInstance().Close();
            HolidaygiftsController.getInstance().Close = null;
        }
        if (HolidaygiftsController.getInstance().BabyTry)
        {
            HolidaygiftsController.getInstance().BabyTry = false;
            IHelp.SetGamePause(false);
        }
        if (GameConfig.GetGreenVersions() == GreenVersions.RENBENEX)
        {
            // Opens the gift shop on the fifth gift shop id, so at least five ids must exist. The
            // VIP UI also opens when CheckGiftShopOverCount for pack "1025" returns false.
            List<int> packs = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
            GiftShoppingController.getInstance().SetGiftShopTab(packs[4]);
            GiftShoppingController.getInstance().InitUI();
            //VIP跳转到微信礼包,没有则进入VIP界面
            if (!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount(1025 + string.Empty, 1))
            {
                VipController.getInstance().InitUI();
            }
        }
        // Unpauses on every close, whether or not a BabyTry pause was set.
        IHelp.SetGamePause(false);
        UIManager.CloseUI("force/ui/holidaygiftsui/holidayGiftsui");
    }

    /// <summary>
    /// 充值回调
    /// </summary>
    private void OnPayCallBack(object obj)
    {
        // The payload must be the product id string. Rewards are granted only when
        // IAPPropID.IDContrains accepts it against this pack's pay id.
        string _propId = (string)obj;
        if (IAPPropID.IDContrains(chargeshopdata.payid, _propId))
        {
            ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(chargeshopdata.id + string.Empty);
            ConfirmAdd();
        }
        // The game is unpaused whether or not the product matched.
        IHelp.SetGamePause(false);
    }
    /// <summary>
    /// 请求充值
    /// </summary>
    private void OnClickBuyBtn(GameObject obj)
    {
        // Only pack 1025 starts a payment. For other ids the button does nothing.
        if (m_Id == 1025)
        {
            RENBENEXGame.Pay(chargeshopdata.payid);
        }
    }

    public void PlayBuySuccessedSound()
    {
        AudioSource _AudioSource = transform.FindChild("content/CC").GetComponent<AudioSource>();
        // Plays 0.2 seconds late, and only when the AudioSource exists and the sound setting is 1.
        if (_AudioSource != null && IHelp.GetSound() == 1)
        {
            _AudioSource.PlayDelayed(0.2f);
        }
    }
    /// <summary>
    /// 充值成功回调
    /// </summary>
    private void ConfirmAdd()
    {
        string _ItemName = string.Empty;
        PlayBuySuccessedSound();
        // Each reward is granted by type and its hint is delayed by 0.4 times its index, so three
        // rewards show at 0, 0.4 and 0.8 seconds. An unknown type reuses the previous name, which
        // is empty for the first reward.
        for (int i = 0; i < m_ListGiftData.Count; i++)
        {
            CarbonReward _CarbonReward = m_ListGiftData[i];
            if (_CarbonReward.type == (int)EResourceType.rtCoin)
            {
                ServiceManager.AddCoin(_CarbonReward.num);
                _ItemName = string.Format(TextItemManager.getInstance().GetText("coin_formation"), _CarbonReward.num);
            }
            else if (_CarbonReward.type == (int)EResourceType.rtGold)//钻石
            {
                ServiceManager.AddGold(_CarbonReward.num);
                _ItemName = string.Format(TextItemManager.getInstance().GetText("gold_formation"), _CarbonReward.num);
            }
            else if (_CarbonReward.type == (int)EResourceType.rtItem)//物品
            {
                ServiceManager.AddItem(_CarbonReward.id, _CarbonReward.num);
                ItemsData _ItemsData = ConfigManager.Instance.ItemsConfigClass.GetItemData(_CarbonReward.id);
                _ItemName = _ItemsData.name + "x" + _CarbonReward.num;
            }
            else if (_CarbonReward.type == (int)EResourceType.rtFighter)//武将
            {
                ServiceManager.AddNPC(_CarbonReward.id);
                HeroData _HeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(_CarbonReward.id);
                _ItemName = _HeroData.name;
            }
            string _strText = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            _strText = string.Format(_strText, _ItemName);
            MsgHintController.getInstance().DelayHint(_strText, 0.4f * i);
        }

        // The Pay callback runs once and is then cleared, like Close.
        if (HolidaygiftsController.getInstance().Pay != null)
        {
            HolidaygiftsController.getInstance().Pay();
            HolidaygiftsController.getInstance().Pay = null;
        }
        // Closing through OnClickClose also runs the Close callback, the RENBENEX shop step and
        // the unpause.
        OnClickClose(null);
    }


    public override void Destroy()
    {
        base.Destroy();
        // Removing the listeners here stops pay events from reaching a destroyed panel.
        RemoveListener();
    }
}
