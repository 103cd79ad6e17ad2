/*
 * Shows the diamond shop window. Init finds the widgets under fixed child paths and draws the VIP
 * panel from the main role's VIP level. It then hooks the buttons and scroll events and builds one
 * diamondshop item per configured id. Levels below 4 show the next level's badge and an amount
 * drawn as one or two digit sprites. Level 4 and up hide those parts and disable the VIP button.
 * UIFresh redraws the panel for REFRESH_DIAMONDSHOP_VIP, the refresh type Confirm dispatches after
 * raising the level, and Destroy releases the items and the click handlers.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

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
	/// <summary>
	/// The main role's VIP level, read at Init and again on each VIP refresh; Confirm raises it by
	/// one.
	/// </summary>
	private int mCurrentVip;
	/// <summary>
	/// Amount shown on the VIP panel, drawn with at most two digit sprites.
	/// </summary>
	private int mCurrentVipMoney;
	/// <summary>
	/// Items built by DiamondItem; Destroy calls OnDestroy on each and nulls its slot.
	/// </summary>
	private List<diamondshop> mDiamondShopList;
	/// <summary>
	/// Set once the items are built, so a later DiamondItem call only refreshes them.
	/// </summary>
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
		// args is unboxed straight to int, so any other argument type throws InvalidCastException.
		int type = (int)args;
		if (type == UIREFRESH.REFRESH_DIAMONDSHOP_VIP) {
			mCurrentVip = ServiceManager.ServiceScene.GetMainRole ().GetVip ();
			if (mCurrentVip < 4) {
				mVipRp.gameObject.SetActive (false);
				mVipR.gameObject.SetActive (false);
				
				int vipMoney = ConfigManager.Instance.VipConfigClass.GetVipUpCostMoney (mCurrentVip);	
				int vipNextMoney = ConfigManager.Instance.VipConfigClass.GetVipUpCostMoney (mCurrentVip + 1);	
				// On refresh the amount is the next level's upgrade cost minus the current
				// level's; for example, costs 10 and 30 give 20.
				mCurrentVipMoney = vipNextMoney - vipMoney;
				
				mVipL.spriteName = "v0" + mCurrentVip;
				mVipR.spriteName = "v0" + (mCurrentVip + 1);			
				// Levels 0 to 3 each have their own title sprite; MakePixelPerfect resizes the
				// widget to that sprite.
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
				// Two-digit amounts use two sprites: 25 puts tens 'v02' in mVipMoney2 and ones
				// 'v05' in mVipMoney, with the icon moved to x -27. One digit keeps mVipMoney2
				// hidden and the icon at -21.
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
				// Level 4 and above shows no next level, and the VIP button's collider and scale
				// effect are turned off so it takes no clicks.
				mVipName.gameObject.SetActive (false);
				
				mVipBtn.GetComponent<BoxCollider> ().enabled = false;
				mVipBtn.GetComponent<UIButtonScale> ().enabled = false;
				mVipL.spriteName = "v0" + mCurrentVip;
				mVipRp.gameObject.SetActive (false);
				mVipR.gameObject.SetActive (false);
				mVipMicon.gameObject.SetActive (false);
				mVipMoney.gameObject.SetActive (false);
				mVipMoney2.gameObject.SetActive (false);
				mTable.text = TextItemManager.getInstance ().GetText ("viplabel2");
			}
		}
	}

	private void Init ()
	{
		mScrollView = transform.FindChild ("content/CC/content/ItemList").GetComponent<UIScrollView> ();
		base.SetSortOrder (mScrollView.panel);
		mScrollBar = transform.FindChild ("content/CC/content/dropdown").GetComponent<UIScrollBar> ();
		// The list starts at its beginning, where ScrollBarValue keeps both highlight effects
		// shown.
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
		mTable.text = TextItemManager.getInstance ().GetText ("diamondshoplabel3");
		mBlabel.text = TextItemManager.getInstance ().GetText ("diamondshoplabel4");
		if (mCurrentVip < 4) {
			mVipRp.gameObject.SetActive (false);
			mVipR.gameObject.SetActive (false);
			
			// On the first draw the amount comes from GetVipUpMoney of the next level, and the
			// digit sprites are also given their positions.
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
				
			// Digit layout: 12 puts 'v01' at x -8 and 'v02' at x 8 with the icon at -27, while 7
			// puts 'v07' alone at x 3 with the icon at -21.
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
			mTable.text = TextItemManager.getInstance ().GetText ("viplabel2");
		}
		
		// Starting a drag hides both highlights; momentum scrolling then sets them again from the
		// scroll bar value.
		mScrollView.onDragStarted += isDragStart;
		mScrollView.onMomentumMove += ScrollBarValue;	
		
		// The list must exist before DiamondItem adds to it and before Destroy walks it.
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

		// Repeat calls only ask each existing item for GetShowItem instead of building duplicates.
		if (mBDiamond) {
			for (int i = 0; i < mDiamondShopList.Count; i++) {
				mDiamondShopList [i].GetShowItem ();
			}
			return;
		}
		
		mBDiamond = true;
		// One item per id from the money config, laid out 250 units apart on x: the third item (i
		// = 2) sits at x 500.
		List<int> itemIdList = ConfigManager.Instance.MoneyConfigClass.GetAllDiamondShop ();
		for (int i = 0; i < itemIdList.Count; i++) {
			diamondshop diamondshop = null;

			DragItemData itemData = new DragItemData ();
			itemData.position = new Vector3 (i * 250, 0, 0);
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
		// Plays after 0.2 s, and only when the AudioSource exists and the sound setting is 1.
		if (source != null && IHelp.GetSound () == 1) {
			source.PlayDelayed (0.2f);
		}
	}

	private void RisEventListener ()
	{
		// The background and the close button both close the window.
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
		// Highlights follow the scroll position. At or below 0.2 both show, above 0.2 the first
		// hides, and above 0.7 the second hides too; 0.5 leaves only the second.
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
		
		// Raises the level by one and shows the buy_vip_success hint with the new level. It then
		// dispatches REFRESH_DIAMONDSHOP_VIP, the type for which UIFresh redraws the VIP panel.
		ServiceManager.ServiceScene.GetMainRole ().SetVip (mCurrentVip + 1);
		MsgHintController.getInstance ().Hint (string.Format (TextItemManager.getInstance ().GetText ("buy_vip_success"), (mCurrentVip + 1).ToString ()));
		IClientEventManager.ClientDispatcher.DispatchEvent ("Event_UIReFresh", UIREFRESH.REFRESH_DIAMONDSHOP_VIP);			
	}

	private void Cancel ()
	{
	}

	public override void Destroy ()
	{
		base.Destroy ();
		// Each item drops its own listeners in OnDestroy before its slot is nulled.
		for (int i = 0; i < mDiamondShopList.Count; i++) {
			mDiamondShopList [i].OnDestroy ();
			mDiamondShopList [i] = null;
		}
		// Must run before the fields below are nulled, since it reads mBgCloseBtn, mCloseBtn and
		// mVipBtn.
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
