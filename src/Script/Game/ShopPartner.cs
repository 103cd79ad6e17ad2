/*
 * Shows one partner entry in a shop list and runs its purchase, with data serving as the partner
 * id in both the shop config and the occupation config. Init fills the icon, name, hot badge,
 * price and stars, and tints the price red and the button black when the role cannot afford it. It
 * then checks ownership and wires the clicks plus a listener for Event_MainPropertyChange. That
 * listener, Changecolor, recomputes the tint each time the event fires, so the display follows
 * balance changes. ShopBtn refuses owned partners, then opens a message box that leads to confirm
 * or to a recharge screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPartner : UIDragItem {
	int data;
	private AsynTexture mIcon;
	private UILabel mName;
	
	private UISprite mSalepic;
	private UILabel mSalenum;
	
	private List<GameObject> mStars;
	
	private GameObject mShopBtn;
    private GameObject mShopBtnOff;

    private GameObject mHot;

    public ShopPartner()
    {

	}
	
	/// <summary>
	/// data must be set before CreatDragItem so that it holds the partner id whenever Init runs.
	/// </summary>
	public static ShopPartner CreatePartnerItem(int _data, DragItemData _parameter) {
		ShopPartner inst = new ShopPartner();
		inst.data = _data;
		inst.CreatDragItem(_parameter);
		return inst;
	}
    public override void Init() {
        base.Init();

        mIcon = transform.FindChild("content/head/icon").GetComponent<AsynTexture>();
        mName = transform.FindChild("content/kuangbg/bg1/name").GetComponent<UILabel>();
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

        // Starts in the buyable state; IsHave at the end of Init may switch it to the owned state.
        mShopBtn.SetActive(true);
        mShopBtnOff.SetActive(false);
		
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(data);
		
        mIcon.SetData(occdata.modelicon, UnityEngine.Vector3.one);
        mName.text = occdata.name;

        if (shopdata.hot == 1)
        {
            mHot.SetActive(true);
        }
        // With coin 0, the price is the gold field, paid from role gold and shown with the diamond
        // sprite; otherwise it is the coin field, paid from role coin and shown with the gold
        // sprite. Init only applies the red and black shortage tint; resetting it is left to
        // Changecolor.
        if (shopdata.coin + string.Empty == "0")
        {
            int numDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();
            if (numDiamond < shopdata.gold)
            {
                mSalenum.color = UnityEngine.Color.red;
                mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(0, 0, 0);
            }
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopdata.gold + string.Empty;
        }
        else
        {
            int numGold = ServiceManager.ServiceScene.GetMainRole().GetCoin();
            if (numGold < shopdata.coin)
            {
                mSalenum.color = UnityEngine.Color.red;
                mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(0, 0, 0);
            }
                mSalepic.spriteName = "gold";
                mSalenum.text = shopdata.coin + string.Empty;
        }
		
		// Occupation quality sets the star count, so it must not exceed the six stars.
		int quality = occdata.quality;
        ShowStar(quality);
        IsHave();
        RisEventListener();
    }
	
	
    /// <summary>
    /// Turns on the first starnum stars and leaves the others untouched.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
	
	/// <summary>
	/// Handler for Event_MainPropertyChange; the argument is ignored. It rereads both balances and
	/// uses the same coin == 0 test as Init, but unlike Init it sets both outcomes: a red price and
	/// black button when short, a yellow price and restored button tint otherwise. Example: a gold
	/// price of 30 with 20 diamonds gives red, and with 30 diamonds gives yellow.
	/// </summary>
	private void Changecolor(object obj)
	{
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		
		if (shopdata.coin == 0)
		{
			if(gold<shopdata.gold)
			{
				mSalenum.color = UnityEngine.Color.red;
				mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(0,0,0);
			}else
			{
				mSalenum.color = UnityEngine.Color.yellow;
                mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(255, 255, 255);
			}
		}else
		{
			if (coin < shopdata.coin)
			{
				mSalenum.color = UnityEngine.Color.red;
                mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(0, 0, 0);
			}else
			{
				mSalenum.color = UnityEngine.Color.yellow;
                mShopBtn.GetComponent<UISprite>().color = new UnityEngine.Color(255, 255, 255);
			}
		}
	}
	
	/// <summary>
	/// The partner counts as owned when the role's occupation list contains data; no match keeps
	/// the buyable state.
	/// </summary>
	private void IsHave()
	{
		System.Collections.Generic.List<int> occList = ServiceManager.ServiceScene.GetMainRole().GetOccs();
		for(int i=0;i<occList.Count;i++)
		{
			if (occList[i] == data)
			{
				mShopBtn.SetActive(false);
				mShopBtnOff.SetActive(true);
			}
		}
	}
	private void RisEventListener()
	{
		// RemoveListener unregisters this same handler, which reads mSalenum and mShopBtn.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", Changecolor);
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		UIEventListener.Get(mIcon.gameObject).onClick = OpenInfo;
	}
	private void RemoveListener () {
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", Changecolor);
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get(mIcon.gameObject).onClick = null;
	}
    private void ShopBtn(GameObject go)
    {
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int numGold = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int numDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();

        // Ownership is tested against the role before any price check; an owned partner shows a
        // hint and stops here.
        if (ServiceManager.ServiceScene.GetMainRole().HasOcc(data))
        {
            MsgHintController.getInstance().Hint("已经拥有该伙伴了");
            return;
        }

        // Both prices must be covered. Coin shortage is tested before gold shortage, so when both
        // are short the box offers the coin recharge.
        if (shopdata.coin <= numGold && shopdata.gold <= numDiamond)
        {
            string content = TextItemManager.getInstance().GetText("confirmshop");
            MsgBoxController.getInstance().SetContent(content, confirm, cancel,false);
            MsgBoxController.getInstance().InitUI();
        }
        else if (shopdata.coin > numGold)
        {
            string content = TextItemManager.getInstance().GetText("notenoughgold");
            // Accepting this box runs coinshop instead of confirm.
            MsgBoxController.getInstance().SetContent(content, coinshop, cancel,false);
            MsgBoxController.getInstance().InitUI();
        }
        else if (shopdata.gold > numDiamond)
        {
            string content = TextItemManager.getInstance().GetText("notenoughdiamond");
            MsgBoxController.getInstance().SetContent(content, goldshop, cancel,false);
            MsgBoxController.getInstance().InitUI();
        }
		
    }
    /// <summary>
    /// Deducts both prices, grants the partner via AddOcc and switches to the owned buttons; the
    /// balance is checked in ShopBtn before the box opens, not here.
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
        ServiceManager.AddOcc(data);
        ShopController.getInstance().PlayBuySuccessedSound();
    }
    private void coinshop()
    {
        // Charge coin type 1 opens NotDiamondshopController with SetType(2), and type 2 opens the
        // gold shop; other values do nothing.
        if (GameConfig.GetChargeCoinType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(2);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeCoinType() == 2)
        {
            GoldShopController.getInstance().InitUi();
        }
    }

    private void goldshop()
    {
        // Mirrors coinshop for diamonds: type 1 uses SetType(1) on the same screen, type 2 opens
        // the diamond shop, and other values do nothing.
        if (GameConfig.GetChargeDiamondType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(1);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeDiamondType() == 2)
        {
            DiamondShopController.getInstance().InitUi();
        }
    }
    private void cancel()
    {

    }
	private void OpenInfo(GameObject go)
	{
		PartnerDetailController.getInstance().SetData(data);
		PartnerDetailController.getInstance().InitUi();
	}
	
	public override void OnDestroy()
	{
		// For spawned items, RemoveListener runs before the fields are nulled because it reads
		// mShopBtn and mIcon; it also drops the Changecolor registration, whose handler touches
		// mSalenum and mShopBtn.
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
