/*
 * Shows a reward preview's name and text according to the controller's type: an item id, a coin or
 * gold amount, or an occupation id. Clicking the mask closes it.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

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
		// The mask is the close target, so a tap on it closes the popup.
		mCloseBtn = transform.FindChild ("mask").gameObject;


		// Each branch reads GetData as an int. A type outside these four leaves the name and text
		// empty and the name colour unchanged.
		int type = PropDetailController.getInstance ().GetType ();
		string name = string.Empty;
		string desc = string.Empty;
		if (type == EnumPropState.NORESOURCE) {	// 物品
			int itemId = (int)PropDetailController.getInstance ().GetData ();	
			ItemsData itemsData = ConfigManager.Instance.ItemsConfigClass.GetItemData (itemId);
			mName.color = LHelp.GetNameColorByQuality (itemsData.quality);
			name = itemsData.name;
			desc = itemsData.desc;
		} else if (type == EnumPropState.GOLD) {
			// Amounts go into the text format, so with num 500 the label reads the coin_formation
			// text with 500 in its slot. The name colour comes from quality 5 here and from
			// quality 6 in the next branch.
			int num = (int)PropDetailController.getInstance ().GetData ();	
			name = string.Format (TextItemManager.getInstance ().GetText ("coin_formation"), num);
			mName.color = LHelp.GetNameColorByQuality (5);
			desc = TextItemManager.getInstance ().GetText ("coin_infomation");
		} else if (type == EnumPropState.COIN) {
			int num = (int)PropDetailController.getInstance ().GetData ();	
			name = string.Format (TextItemManager.getInstance ().GetText ("gold_formation"), num);
			mName.color = LHelp.GetNameColorByQuality (6);
			desc = TextItemManager.getInstance ().GetText ("gold_infomation");	
		} else if (type == EnumPropState.RES) {	// 伙伴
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
