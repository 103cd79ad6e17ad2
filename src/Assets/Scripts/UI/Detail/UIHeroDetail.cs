/*
 * Shows a hero card popup. Init reads the mode and data from HeroDetailController and either
 * builds or takes an NpcObject. It fills the card from the hero's config row and the main role's
 * attack and hp, then shows the buttons that fit the mode and wires their clicks. In compose mode
 * the data is only a config id, so a level 1 preview is built; otherwise it is an owned NpcObject.
 * Every handler closes the popup by its path, and the unload and level handlers then act on the
 * same data.
 */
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

	/// <summary>
	/// The hero shown: an owned row, or in compose mode a level 1 preview with id -1, an id
	/// GetRandomId never hands out since its ids start at 1.
	/// </summary>
	private NpcObject data;

	/// <summary>
	/// Full width in pixels of the level bar; the bar's width is this times level over max level.
	/// </summary>
	private int mBarLength = 274;
	public UIHeroDetail ()
	{
	}

	/// <summary>
	/// Init runs after base.OnInit, so the base setup is done before the children are looked up.
	/// </summary>
	public override void OnInit ()
	{
		base.OnInit ();
		Init ();
	}

	private void Init ()
	{
		// Sorting order and depth 1000 put this panel in front of panels with lower values.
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

		// The controller's mode decides what GetData holds: an int config id for compose, an
		// NpcObject otherwise.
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

		// Card art, level cap, baby flag and text all come from the config row of data.npcId.
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData (data.npcId);


		int level = data.level;

		// Attack and hp come from the main role for this hero, and both feed the fight power
		// below.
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
		// These are the digit sprites in order from child 5 down to child 0, and SetFightPowerNum
		// fills them.
		UISprite[] sps = new UISprite[6];
		sps [0] = parent.FindChild ("5").GetComponent<UISprite> ();
		sps [1] = parent.FindChild ("4").GetComponent<UISprite> ();
		sps [2] = parent.FindChild ("3").GetComponent<UISprite> ();
		sps [3] = parent.FindChild ("2").GetComponent<UISprite> ();
		sps [4] = parent.FindChild ("1").GetComponent<UISprite> ();
		sps [5] = parent.FindChild ("0").GetComponent<UISprite> ();

		int power = LHelp.GetHeroPower (attack, hp);
		string powerStr = power.ToString ();
		// The number is shifted left 17 pixels for each of the six slots the power leaves unused:
		// power 1234 has 4 digits, so notEnter is 2 and x becomes -34.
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
			// Float division keeps the fraction: level 30 of 60 gives 0.5, a bar 137 pixels wide.
			float prec = (float)level / levelmax;
			mPowerBar.width = (int)(mBarLength * prec);

			mLevel.text = string.Format (TextItemManager.getInstance ().GetText ("levelformal2"), level, levelmax);
		} else {
			transform.FindChild ("content/CC/content/level").gameObject.SetActive (false);
			transform.FindChild ("content/CC/content/babyhint").gameObject.SetActive (true);
		}

		mInfo.text = heroData.desc;

		// 星数
		Transform starTran = mCardTran.FindChild ("stars");
		int quality = heroData.quality;
		// Star i (children named 1 up to ITEM_QUALITY_MAX) is shown when quality is at least i, so
		// quality 3 lights stars 1 to 3.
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
		// The formation list shows all three action buttons, the instatack select list only level
		// up, and the instatack list and compose none. Any other mode leaves them as they are, and
		// the close button is never touched.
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
		// The popup is closed first, then the hero is taken off the formation through the main
		// role.
		ServiceManager.ServiceScene.GetMainRole ().SetHeroFormationOff (data);
	}

	/// <summary>
	/// 点击状态按钮
	/// </summary>
	private void ClickLevelUpBtn (GameObject go)
	{
		
		UIManager.CloseUI ("force/ui/detailui/herodetailui");
		// This hands the hero, its row id, config id and the status tab to HeroInfoController with
		// get-in type 1, then calls InitUI.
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
		// Clearing the click handlers before base.Destroy keeps the buttons' listeners from
		// holding this popup's methods.
		RemoveListener ();
		base.Destroy ();
	}
}
