/*
 * Shows one prop entry in a shop list and sells it in a chosen quantity. Init finds the widgets,
 * then Info fills the icon, name, price and quality frame from the shop and prop config for data,
 * and RisEventListener wires the buy button and the icon. ShopBtn opens a quantity dialog when
 * role gold covers one unit. The dialog calls confirm with the count, and confirm rechecks the
 * total and completes the sale. Unlike the equipment and partner entries, there is no ownership
 * check and no star row.
 */
using UnityEngine;

public class ShopProp : UIDragItem {
	int data;
	private UISprite mTopLbg;
	private UISprite mTopRbg;
	private UISprite mCenterbg;
	private UISprite mBtmLbg;
	private UISprite mBtmRbg;
	
	private AsynTexture mIcon;
	private UILabel mName;
	
	private UISprite mSalepic;
	private UILabel mSalenum;
	
	
	private GameObject mShopBtn;


	public ShopProp () {

	}

	/// <summary>
	/// data must be set before CreatDragItem so that Info sees the prop id whenever Init runs.
	/// </summary>
	public static ShopProp CreatePropItem (int _data, DragItemData _parameter) {
		ShopProp inst = new ShopProp();
		inst.data = _data;
		inst.CreatDragItem(_parameter);
		return inst;
	}
	public override void Init() {
		base.Init();
		mTopLbg = transform.FindChild("content/kuangbg/top/l").GetComponent<UISprite>();
		mTopRbg = transform.FindChild("content/kuangbg/top/r").GetComponent<UISprite>();
		mCenterbg = transform.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
		mBtmLbg = transform.FindChild("content/kuangbg/btm/l").GetComponent<UISprite>();
		mBtmRbg = transform.FindChild("content/kuangbg/btm/r").GetComponent<UISprite>();
		mIcon = transform.FindChild("content/head/icon").GetComponent<AsynTexture>();
		mName = transform.FindChild("content/kuangbg/name").GetComponent<UILabel>();
		
		mSalepic = transform.FindChild("content/btn/bg2").GetComponent<UISprite>();
		mSalenum = transform.FindChild("content/btn/goldnum").GetComponent<UILabel>();
		
		mShopBtn = transform.FindChild("content/btn").gameObject;

		Info ();
		RisEventListener();
	}

	public void Info(){
		ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		// The direct cast throws when the item for data is not a PropData.
		PropData prop = (PropData) ConfigManager.Instance.ItemsConfigClass.GetItemData(data);
		mIcon.SetData(prop.cardmode, UnityEngine.Vector3.one);
		mName.text = prop.name;
		
		// Coin 0 means the price is the gold field, shown with the diamond sprite; otherwise it is
		// the coin field, shown with the gold sprite.
		if (shopdata.coin + string.Empty == "0")
		{
			mSalepic.spriteName = "diamond";
			mSalenum.text = shopdata.gold + string.Empty;
		}
		else
		{
			mSalepic.spriteName = "gold";
			mSalenum.text = shopdata.coin  + string.Empty;
		}
		
		int quality = prop.quality;
		mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
	}
	
	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		UIEventListener.Get(mIcon.gameObject).onClick = OnClickIcon;
	}
	private void RemoveListener () {
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get(mIcon.gameObject).onClick = null;
	}

	void OnClickIcon(GameObject go)
	{
		PropDetailController.getInstance().SetType(1);
		PropDetailController.getInstance().SetData(data);
		PropDetailController.getInstance().InitUi();
	}

	private void ShopBtn(GameObject go)
	{
		ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		int numDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();
		// Only the unit gold price is tested here; the coin price and the quantity are checked in
		// confirm.
		if(shopdata.gold <= numDiamond)
		{
			// The dialog receives confirm as its callback, which it calls with an id and a count.
			MsgBuyController.getInstance().SetContent(data, 0, confirm, cancel);
			MsgBuyController.getInstance().InitUI();
		}else
		{
			LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
		}
		
	}
	private void confirm(int id, int num)
	{
		// The id passed in is replaced by data, so the purchase always uses this entry's item.
		id = data;
		ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		
		int numGold = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int numDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();
		// Costs scale with the count: a gold price of 20 and num 3 take 60 from role gold, while a
		// coin price is taken from role coin in the same way.
		int costGold = shopdata.coin * num;
		int costDiamond = shopdata.gold * num;
		if (costGold <= numGold && costDiamond <= numDiamond) {
			string content = TextItemManager.getInstance().GetText("Shoppingwin");
			MsgHintController.getInstance().ShopHint(content);
			ServiceManager.ServiceScene.GetMainRole().AddCoin(-costGold);
			ServiceManager.ServiceScene.GetMainRole().AddGold(-costDiamond);
			ServiceManager.AddItem(id, num);
			CSharpRoot.Instance.BuyItem(id.ToString(), num, 10.0f);
			ShopController.getInstance().PlayBuySuccessedSound();
			// The quantity dialog is closed here only after a successful purchase.
			UIManager.CloseUI("force/ui/msgboxui/buyui");
		} else {
			LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
		}
	}
	private void goldshop()
	{
		LHelp.GreenVersionNotDiamondCase(GameConfig.GetGreenVersions(), null);
	}
	private void cancel()
	{
	}
	
	public override void OnDestroy()
	{
		// Listeners are removed before mShopBtn and mIcon are nulled, since RemoveListener reads
		// them.
		if (isSpawn)
		{
			RemoveListener ();
			mIcon = null;
			mName = null;
			mSalepic = null;
			mSalenum = null;
			mShopBtn = null;
		}
		base.OnDestroy ();
		
	}
}
