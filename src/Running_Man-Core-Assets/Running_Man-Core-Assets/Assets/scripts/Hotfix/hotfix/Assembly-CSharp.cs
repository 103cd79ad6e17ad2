using UnityEngine;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 英雄弹框.
/// </summary>
public class UIHeroDetail : UIBase
{
	private Transform mCardTran;
	private UILabel mLevel;
	private UISprite mPowerBar;
	private GameObject mAttack;
	private GameObject mHp;
	private UILabel mInfo;

	// 卸载，升级
	private GameObject mChangeBtn;
	private GameObject mUnLoadBtn;
	private GameObject mLevelUpBtn;
	private GameObject mCloseBtn;

	private NpcObject data;

	private int mBarLength = 274;
	public UIHeroDetail ()
	{
	}

	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	private void Init ()
	{
		transform.GetComponent<UIPanel> ().sortingOrder = 1000;		
		transform.GetComponent<UIPanel> ().depth = 1000;		
		mCardTran = transform.FindChild ("content/CC/content/carditem");
		mLevel = transform.FindChild ("content/CC/content/level/num").GetComponent<UILabel> ();
		mPowerBar = transform.FindChild ("content/CC/content/level/power/bar").GetComponent<UISprite> ();
		mAttack = transform.FindChild ("content/CC/content/prop/attack").gameObject;
		mHp = transform.FindChild ("content/CC/content/prop/hp").gameObject;
		mInfo = transform.FindChild ("content/CC/content/info").GetComponent<UILabel> ();

		mChangeBtn = transform.FindChild ("content/CC/content/btn/change").gameObject;
		mUnLoadBtn = transform.FindChild ("content/CC/content/btn/unload").gameObject;
		mLevelUpBtn = transform.FindChild ("content/CC/content/btn/level").gameObject;
		mCloseBtn = transform.FindChild ("content/CC/content/btn/close").gameObject;

		int type = HeroDetailController.getInstance ().GetType ();
		if (type == (int)HERODETAILTYPE.HERODETAIL_COMPOSE) {

			int npcId = (int)(HeroDetailController.getInstance ().GetData ());
			data = new NpcObject ();
			data.level = 1;
			data.npcId = npcId;
			data.id = -1;
		} else {
			data = (NpcObject)HeroDetailController.getInstance ().GetData ();
		}

		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (data.npcId);


		int level = data.level;

		int attack = ServiceManager.ServiceScene.GetMainRole ().GetHeroAttack (data);
		mAttack.transform.FindChild ("num").GetComponent<UILabel> ().text = string.Empty + attack;

		int hp = ServiceManager.ServiceScene.GetMainRole ().GetHeroHp (data);
		mHp.transform.FindChild ("num").GetComponent<UILabel> ().text = string.Empty + hp;

		Transform bgTran = mCardTran.transform.FindChild ("bg");
		bgTran.FindChild ("top/l").GetComponent<UISprite> ().spriteName = LHelp.GetQualityTopSpriteName (heroData.quality);
		bgTran.FindChild ("top/r").GetComponent<UISprite> ().spriteName = LHelp.GetQualityTopSpriteName (heroData.quality);
		bgTran.FindChild ("btm/l").GetComponent<UISprite> ().spriteName = LHelp.GetQualityBtmSpriteName (heroData.quality);
		bgTran.FindChild ("btm/r").GetComponent<UISprite> ().spriteName = LHelp.GetQualityBtmSpriteName (heroData.quality);
		bgTran.FindChild ("centre").GetComponent<UISprite> ().spriteName = LHelp.GetQualityCentreSpriteName (heroData.quality);

		// 战斗力
		Transform parent = mCardTran.FindChild ("power/num");
		UISprite[] sps = new UISprite[6];
		sps [0] = parent.FindChild ("5").GetComponent<UISprite> ();
		sps [1] = parent.FindChild ("4").GetComponent<UISprite> ();
		sps [2] = parent.FindChild ("3").GetComponent<UISprite> ();
		sps [3] = parent.FindChild ("2").GetComponent<UISprite> ();
		sps [4] = parent.FindChild ("1").GetComponent<UISprite> ();
		sps [5] = parent.FindChild ("0").GetComponent<UISprite> ();

		int power = LHelp.GetHeroPower (attack, hp);
		string powerStr = power.ToString ();
		int notEnter = sps.Length - powerStr.Length;
		Vector3 vector = parent.localPosition;
		vector.x = 0;
		vector.x = vector.x - notEnter * 17;
		parent.localPosition = vector;

		LHelp.SetFightPowerNum ("gj", LabelHelp.ParseNum (power), sps);

		// 等级
		if (heroData.isbaby == 0) {
			transform.FindChild ("content/CC/content/level").gameObject.SetActive (true);
			transform.FindChild ("content/CC/content/babyhint").gameObject.SetActive (false);
			int levelmax = heroData.levelmax;
			float prec = (float)level / (float)levelmax;
			mPowerBar.width = (int)(mBarLength * prec);

			string levelStr = string.Empty;
			levelStr = TextItemManager.getInstance ().GetText ("levelformal2");
			mLevel.text = string.Format (levelStr, level, levelmax);
		} else {
			transform.FindChild ("content/CC/content/level").gameObject.SetActive (false);
			transform.FindChild ("content/CC/content/babyhint").gameObject.SetActive (true);
		}

		mInfo.text = heroData.desc;

		// 星数
		Transform starTran = mCardTran.FindChild ("stars");
		int quality = heroData.quality;
		for (int i = 1; i <= (int)MAXQUALITY.ITEM_QUALITY_MAX; i++) {
			if (quality >= i) {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (true);
			} else {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (false);
			}
		}
		// 名字
		mCardTran.FindChild ("name").GetComponent<UILabel> ().text = heroData.name;
		// 图片
		mCardTran.FindChild ("pic").GetComponent<AsynTexture> ().SetData (heroData.modelicon, Vector3.one);
		// 属性
		if (heroData.natural == 0) {
			mCardTran.FindChild ("tag").gameObject.SetActive (false);
		} else {
			mCardTran.FindChild ("tag").gameObject.SetActive (true);
			mCardTran.FindChild ("tag/nature").GetComponent<UISprite> ().spriteName = LHelp.GetNatualSpriteName (heroData.natural);
		}

		ShowBtn ();
		RisEventListener ();
	}

	/// <summary>
	/// 显示对应按钮
	/// </summary>
	private void ShowBtn ()
	{
		int type = HeroDetailController.getInstance ().GetType ();
		if (type == (int)HERODETAILTYPE.HERODETAIL_FORMATION_LIST) {
			mChangeBtn.SetActive (true);
			mUnLoadBtn.SetActive (true);
			mLevelUpBtn.SetActive (true);
		} else if (type == (int)HERODETAILTYPE.HERODETAIL_INSTATACK_SELECT_LIST) {
			mChangeBtn.SetActive (false);
			mUnLoadBtn.SetActive (false);
			mLevelUpBtn.SetActive (true);
		} else if (type == (int)HERODETAILTYPE.HERODETAIL_INSTATACK_LIST
		           || type == (int)HERODETAILTYPE.HERODETAIL_COMPOSE) {
			mChangeBtn.SetActive (false);
			mUnLoadBtn.SetActive (false);
			mLevelUpBtn.SetActive (false);
		}
	}

	/// <summary>
	/// 点击更换
	/// </summary>
	private void ClickChangeBtn (GameObject go)
	{
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
	}

	/// <summary>
	/// 下阵
	/// </summary>
	/// <param name="go">Go.</param>
	private void ClickUnLoadBtn (GameObject go)
	{
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
		ServiceManager.ServiceScene.GetMainRole ().SetHeroFormationOff (data);
	}

	/// <summary>
	/// 点击状态按钮
	/// </summary>
	private void ClickLevelUpBtn (GameObject go)
	{
		
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
		HeroInfoController.getInstance ().SetData (data);
		HeroInfoController.getInstance ().SetHerodata (data.id, data.npcId, (int)HEROTAB.HERO_STATUS);
		HeroInfoController.getInstance ().SetGetInType (1);
		HeroInfoController.getInstance ().InitUI ();
	}

	/// <summary>
	/// 点击阵列按钮
	/// </summary>
	/// <param name="go">Go.</param>
	private void ClickSetInBtn (GameObject go)
	{
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
	}

	/// <summary>
	/// 关闭
	/// </summary>
	/// <param name="go">Go.</param>
	private void ClickCloseBtn (GameObject go)
	{
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
	}

	private void RisEventListener ()
	{
		UIEventListener.Get (mChangeBtn).onClick = ClickChangeBtn;
		UIEventListener.Get (mUnLoadBtn).onClick = ClickUnLoadBtn;
		UIEventListener.Get (mLevelUpBtn).onClick = ClickLevelUpBtn;
		UIEventListener.Get (mCloseBtn).onClick = ClickCloseBtn;
	}

	private void RemoveListener ()
	{
		UIEventListener.Get (mChangeBtn).onClick = null;
		UIEventListener.Get (mUnLoadBtn).onClick = null;
		UIEventListener.Get (mLevelUpBtn).onClick = null;
		UIEventListener.Get (mCloseBtn).onClick = null;
	}
	private void CloseBtn (GameObject gO)
	{
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
	}
	public override void Destroy ()
	{
		RemoveListener ();
		base.Destroy ();
	}
}

/// <summary>
/// 伙伴
/// </summary>
public class UIPartnerDetail : UIBase
{
	private Transform mCardTran;
	private Transform mSkillPaenl;
	public GameObject mCloseBtn;
	public UIPartnerDetail ()
	{
	}

	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	private void Init ()
	{
		mCardTran = transform.FindChild ("content/CC/content/carditem");
		mSkillPaenl = transform.FindChild ("content/CC/content/panel");
		mCloseBtn = transform.FindChild ("content/CC/content/btn/close").gameObject;

		int occId = (int)PartnerDetailController.getInstance ().GetData ();
		OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData (occId);

		// 名字
		mCardTran.FindChild ("name").GetComponent<UILabel> ().text = occData.name;
		// 图片
		mCardTran.FindChild ("pic").GetComponent<AsynTexture> ().SetData (occData.modelicon, Vector3.one);
		// 星数
		Transform starTran = mCardTran.FindChild ("stars");
		int quality = occData.quality;
		for (int i = 1; i <= (int)MAXQUALITY.ITEM_QUALITY_MAX; i++) {
			if (quality >= i) {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (true);
			} else {
				starTran.FindChild (i.ToString ()).gameObject.SetActive (false);
			}
		}
		// 技能
		SkillData skillData = ConfigManager.Instance.SkillConfigClass.GetSkillData (occData.skillId);
		mSkillPaenl.FindChild ("skill/name").GetComponent<UILabel> ().text = skillData.name;
		mSkillPaenl.FindChild ("skill/desc").GetComponent<UILabel> ().text = skillData.desc;
		mSkillPaenl.FindChild ("skill/pic").GetComponent<AsynTexture> ().SetData (skillData.icon, Vector3.one);

		// 描述
		mSkillPaenl.FindChild ("info").GetComponent<UILabel> ().text = occData.desc;
		RisEventListener ();
	}


	private void RisEventListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = CloseBtn;

	}

	private void RemoveListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = null;

	}
	private void CloseBtn (GameObject gO)
	{
		UIManager.CloseUI ("force/ui/detailui/parnterdetailui");
	}

	public override void Destroy ()
	{
		RemoveListener ();
		mCardTran = null;
		mSkillPaenl = null;
		mCloseBtn = null;
		base.Destroy ();
	}
}

/// <summary>
/// 详细奖励预览.
/// </summary>
public class UIPropDetail : UIBase
{

	private UILabel mName;
	private UILabel mInfo;
	public GameObject mCloseBtn;

	public UIPropDetail ()
	{
	}

	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	private void Init ()
	{
		transform.GetComponent<UIPanel> ().sortingOrder = 1000;		
		transform.GetComponent<UIPanel> ().depth = 1000;		

		mName = transform.FindChild ("content/CC/name").GetComponent<UILabel> ();
		mInfo = transform.FindChild ("content/CC/info").GetComponent<UILabel> ();
		mCloseBtn = transform.FindChild ("mask").gameObject;


		int type = PropDetailController.getInstance ().GetType ();
		string name = string.Empty;
		string desc = string.Empty;
		if (type == 1) {	// 物品
			int itemId = (int)PropDetailController.getInstance ().GetData ();	
			ItemsData itemsData = ConfigManager.Instance.ItemsConfigClass.GetItemData (itemId);
			mName.color = LHelp.GetNameColorByQuality (itemsData.quality);
			name = itemsData.name;
			desc = itemsData.desc;
		} else if (type == 2) {
			int num = (int)PropDetailController.getInstance ().GetData ();	
			name = string.Format (TextItemManager.getInstance ().GetText ("coin_formation"), num);
			mName.color = LHelp.GetNameColorByQuality (5);
			desc = TextItemManager.getInstance ().GetText ("coin_infomation");
		} else if (type == 3) {
			int num = (int)PropDetailController.getInstance ().GetData ();	
			name = string.Format (TextItemManager.getInstance ().GetText ("gold_formation"), num);
			mName.color = LHelp.GetNameColorByQuality (6);
			desc = TextItemManager.getInstance ().GetText ("gold_infomation");	
		} else if (type == 4) {	// 伙伴
			int num = (int)PropDetailController.getInstance ().GetData ();	
			OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData (num);
			name = occData.name;
			desc = occData.desc;
		}

		mName.text = name;
		mInfo.text = desc;


		RisEventListener ();
	}


	private void RisEventListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = CloseBtn;

	}

	private void RemoveListener ()
	{
		UIEventListener.Get (mCloseBtn).onClick = null;

	}
	private void CloseBtn (GameObject gO)
	{
		UIManager.CloseUI ("force/ui/detailui/itemdetailui");
	}

	public override void Destroy ()
	{
		RemoveListener ();
		mName = null;
		mInfo = null;
		mCloseBtn = null;
		base.Destroy ();
	}
}

/// <summary>
/// 钻石商城.
/// </summary>
public class UIDiamondshop : UIBase
{
	private UIScrollView mScrollView;
	private UIScrollBar mScrollBar;
	private GameObject mBgCloseBtn;
	private GameObject mCloseBtn;
	private GameObject mVipBtn;
	private Transform mDiamondItem;
	private GameObject mDiamondli;
	private UILabel mTable;
	private UILabel mBlabel;
	private UISprite mVipL;
	private UISprite mVipRp;
	private UISprite mVipR;
	private UISprite mVipName;
	private UISprite mVipMicon;
	private UISprite mVipMoney;
	private UISprite mVipMoney2;
	private int mCurrentVip;
	private int mCurrentVipMoney;
	private List<diamondshop> mDiamondShopList;
	private bool mBDiamond;

	public UIDiamondshop ()
	{
	}

	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	public override void UIFresh (object args)
	{
		int type = (int)args;
		if (type == UIREFRESH.REFRESH_DIAMONDSHOP_VIP) {
			mCurrentVip = ServiceManager.ServiceScene.GetMainRole ().GetVip ();
			if (mCurrentVip < 4) {
				mVipRp.gameObject.SetActive (false);
				mVipR.gameObject.SetActive (false);
				
				int vipMoney = ConfigManager.Instance.VipConfigClass.GetVipUpCostMonwy (mCurrentVip);	
				int vipNextMoney = ConfigManager.Instance.VipConfigClass.GetVipUpCostMonwy (mCurrentVip + 1);	
				mCurrentVipMoney = vipNextMoney - vipMoney;
				
				mVipL.spriteName = "v0" + mCurrentVip;
				mVipR.spriteName = "v0" + (mCurrentVip + 1);			
				if (mCurrentVip == 0) {
					mVipName.spriteName = "qingtongdoushi";
					mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
				} else if (mCurrentVip == 1) {
					mVipName.spriteName = "baiyindoushi";
					mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
				} else if (mCurrentVip == 2) {
					mVipName.spriteName = "huangjindoushi";
					mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
				} else if (mCurrentVip == 3) {
					mVipName.spriteName = "zuanshidoushi";
					mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
				}
				if (mCurrentVipMoney.ToString ().Length > 1) {
					mVipMoney2.gameObject.SetActive (true);
					mVipMicon.transform.localPosition = new Vector3 (-27, 4, 0);
					mVipMoney2.spriteName = "v0" + (mCurrentVipMoney / 10);
					mVipMoney.spriteName = "v0" + (mCurrentVipMoney % 10);
				} else {
					mVipMoney2.gameObject.SetActive (false);
					mVipMicon.transform.localPosition = new Vector3 (-21, 4, 0);
					mVipMoney.spriteName = "v0" + mCurrentVipMoney;
				}
			} else {
				mVipName.gameObject.SetActive (false);
				
				mVipBtn.GetComponent<BoxCollider> ().enabled = false;
				mVipBtn.GetComponent<UIButtonScale> ().enabled = false;
				mVipL.spriteName = "v0" + mCurrentVip;
				mVipRp.gameObject.SetActive (false);
				mVipR.gameObject.SetActive (false);
				mVipMicon.gameObject.SetActive (false);
				mVipMoney.gameObject.SetActive (false);
				mVipMoney2.gameObject.SetActive (false);
				string temp_diamondshop_label2 = TextItemManager.getInstance ().GetText ("viplabel2");
				mTable.text = temp_diamondshop_label2;
			}
		}
	}

	private void Init ()
	{
		mScrollView = transform.FindChild ("content/CC/content/ItemList").GetComponent<UIScrollView> ();
		base.SetSortOrder (mScrollView.panel);
		mScrollBar = transform.FindChild ("content/CC/content/dropdown").GetComponent<UIScrollBar> ();
		mScrollBar.value = 0;
		mBgCloseBtn = transform.FindChild ("bg").gameObject;
		mCloseBtn = transform.FindChild ("content/CC/content/btn/closebtn").gameObject;
		mVipBtn = transform.FindChild ("content/CC/content/btn/vipbtn").gameObject;
		mDiamondItem = transform.FindChild ("content/CC/content/ItemList/uiGrid");
		mDiamondli = transform.FindChild ("content/CC/content/one").gameObject;
		mVipL = mVipBtn.transform.FindChild ("vipnum").GetComponent<UISprite> ();
		mTable = transform.FindChild ("content/CC/content/tbg/table").GetComponent<UILabel> ();
		mBlabel = transform.FindChild ("content/CC/content/tbg/blabel").GetComponent<UILabel> ();
		mVipRp = transform.FindChild ("content/CC/content/tbg/table/vipicon").GetComponent<UISprite> ();
		mVipR = transform.FindChild ("content/CC/content/tbg/table/vipnum").GetComponent<UISprite> ();
		mVipName = transform.FindChild ("content/CC/content/tbg/table/name").GetComponent<UISprite> ();
		mVipMicon = transform.FindChild ("content/CC/content/tbg/table/icon").GetComponent<UISprite> ();
		mVipMoney = transform.FindChild ("content/CC/content/tbg/table/num").GetComponent<UISprite> ();
		mVipMoney2 = transform.FindChild ("content/CC/content/tbg/table/num1").GetComponent<UISprite> ();
		
		mCurrentVip = ServiceManager.ServiceScene.GetMainRole ().GetVip ();
		mVipL.spriteName = "v0" + mCurrentVip;
		string temp_diamondshop_label = TextItemManager.getInstance ().GetText ("diamondshoplabel3");
		mTable.text = temp_diamondshop_label;
		string temp_diamondshop_label2 = TextItemManager.getInstance ().GetText ("diamondshoplabel4");
		mBlabel.text = temp_diamondshop_label2;
		if (mCurrentVip < 4) {
			mVipRp.gameObject.SetActive (false);
			mVipR.gameObject.SetActive (false);
			
			mCurrentVipMoney = ConfigManager.Instance.VipConfigClass.GetVipUpMoney (mCurrentVip + 1);
						
			if (mCurrentVip == 0) {
				mVipName.spriteName = "qingtongdoushi";
				mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
			} else if (mCurrentVip == 1) {
				mVipName.spriteName = "baiyindoushi";
				mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
			} else if (mCurrentVip == 2) {
				mVipName.spriteName = "huangjindoushi";
				mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
			} else if (mCurrentVip == 3) {
				mVipName.spriteName = "zuanshidoushi";
				mVipName.GetComponent<UIWidget> ().MakePixelPerfect ();
			}
			mVipR.spriteName = "v0" + (mCurrentVip + 1);
				
			if (mCurrentVipMoney.ToString ().Length > 1) {
				mVipMoney2.gameObject.SetActive (true);
				mVipMicon.transform.localPosition = new Vector3 (-27, 4, 0);
				mVipMoney2.transform.localPosition = new Vector3 (-8, 4, 0);
				mVipMoney.transform.localPosition = new Vector3 (8, 4, 0);
				mVipMoney2.spriteName = "v0" + (mCurrentVipMoney / 10);
				mVipMoney.spriteName = "v0" + (mCurrentVipMoney % 10);
			} else {
				mVipMoney2.gameObject.SetActive (false);
				mVipMicon.transform.localPosition = new Vector3 (-21, 4, 0);
				mVipMoney.transform.localPosition = new Vector3 (3, 4, 0);
				mVipMoney.spriteName = "v0" + mCurrentVipMoney;
			}
		} else {
			mVipName.gameObject.SetActive (false);
			
			mVipBtn.GetComponent<BoxCollider> ().enabled = false;
			mVipBtn.GetComponent<UIButtonScale> ().enabled = false;
			
			mVipRp.gameObject.SetActive (false);
			mVipR.gameObject.SetActive (false);
			mVipMicon.gameObject.SetActive (false);
			mVipMoney.gameObject.SetActive (false);
			mVipMoney2.gameObject.SetActive (false);
			string temp_viplabel2 = TextItemManager.getInstance ().GetText ("viplabel2");
			mTable.text = temp_viplabel2;
		}
		
		mScrollView.onDragStarted += isDragStart;
		mScrollView.onMomentumMove += ScrollBarValue;	
		
		mDiamondShopList = new List<diamondshop> ();
		RisEventListener ();
		DiamondItem ();
	}

	private void isDragStart ()
	{
		mScrollView.transform.FindChild ("uiGrid/0/effect").gameObject.SetActive (false);	
		mScrollView.transform.FindChild ("uiGrid/1/effect").gameObject.SetActive (false);	
	}

	private void DiamondItem ()
	{

		if (mBDiamond) {
			for (int i = 0; i < mDiamondShopList.Count; i++) {
				mDiamondShopList [i].GetShowItem ();
			}
			return;
		}
		
		mBDiamond = true;
		List<int> itemIdList = ConfigManager.Instance.MoneyConfigClass.GetAllDiamondShop ();
		for (int i = 0; i < itemIdList.Count; i++) {
			diamondshop diamondshop = null;

			DragItemData itemData = new DragItemData ();
			Vector3 pos = new Vector3 (i * 250, 0, 0);
			itemData.position = pos;
			itemData.parent = mDiamondItem;
			itemData.scale = Vector3.one;
			itemData.root = mDiamondli;
			itemData.index = i;

			diamondshop = diamondshop.CreateDiamond (itemIdList [i], itemData);
			mDiamondShopList.Add (diamondshop);
		}
	}

	public void PlayBuySuccessedSound ()
	{
		AudioSource source = transform.FindChild ("content/CC").GetComponent<AudioSource> ();
		if (source != null && IHelp.GetSound () == 1) {
			source.PlayDelayed (0.2f);
		}
	}

	private void RisEventListener ()
	{
		UIEventListener.Get (mBgCloseBtn).onClick = CloseBtn;
		UIEventListener.Get (mCloseBtn).onClick = CloseBtn;
		UIEventListener.Get (mVipBtn).onClick = VipBtn;
	}

	private void RemoveListener ()
	{
		UIEventListener.Get (mBgCloseBtn).onClick = null;
		UIEventListener.Get (mCloseBtn).onClick = null;
		UIEventListener.Get (mVipBtn).onClick = null;
	}
	
	private void ScrollBarValue ()
	{
		if (mScrollBar.value > 0.2f) {
			mScrollView.transform.FindChild ("uiGrid/0/effect").gameObject.SetActive (false);	
			if (mScrollBar.value > 0.7) {
				
				mScrollView.transform.FindChild ("uiGrid/1/effect").gameObject.SetActive (false);	
			} else {
				mScrollView.transform.FindChild ("uiGrid/1/effect").gameObject.SetActive (true);	
			}
		} else {
			mScrollView.transform.FindChild ("uiGrid/0/effect").gameObject.SetActive (true);	
			mScrollView.transform.FindChild ("uiGrid/1/effect").gameObject.SetActive (true);	
		}
	}


	private void CloseBtn (GameObject go)
	{		
		UIManager.CloseUI ("force/ui/diamondshopui/diamondshopui");
	}


	private void VipBtn (GameObject go)
	{
	}

	private void Confirm ()
	{
		
		ServiceManager.ServiceScene.GetMainRole ().SetVip (mCurrentVip + 1);
		string temp_buy_vip_success = TextItemManager.getInstance ().GetText ("buy_vip_success");	
		string temp_buy_vip_success2 = string.Format (temp_buy_vip_success, (mCurrentVip + 1).ToString ());
		MsgHintController.getInstance ().Hint (temp_buy_vip_success2);
		IClientEventManager.ClientDispatcher.DispatchEvent ("Event_UIReFresh", UIREFRESH.REFRESH_DIAMONDSHOP_VIP);			
	}

	private void Cancel ()
	{
	}

	public override void Destroy ()
	{
		base.Destroy ();
		for (int i = 0; i < mDiamondShopList.Count; i++) {
			mDiamondShopList [i].OnDestroy ();
			mDiamondShopList [i] = null;
		}
		RemoveListener ();
		mScrollView = null;
		mScrollBar = null;
		mBgCloseBtn = null;
		mVipBtn = null;
		mDiamondItem = null;
		mDiamondli = null;
		mTable = null;
		mVipL = null;
		mVipRp = null;
		mVipR = null;
		mVipMicon = null;
		mVipMoney = null;
		mVipMoney2 = null;
	}
}
