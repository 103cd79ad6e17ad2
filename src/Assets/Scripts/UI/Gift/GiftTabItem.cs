/*
 * A tab button in the gift shop list, built as a drag item for one gift shop id. Init shows the
 * off state and labels both states with the shop name. Clicks on either state send a
 * GiftShopChangeTab event carrying the root object's name. The shop screen then switches states
 * through BtnOnItem and BtnOffItem.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GiftTabItem : UIDragItem
{
	public int mData;		
	private GameObject mOnBtn;
	private GameObject mOffBtn;
	private string mName;

	private UILabel mOnLabel;
	private UILabel mOffLabel;
	private List<int> mIdList;
	
	public static GiftTabItem CreateItem(int _data,DragItemData _parameter)
	{
		GiftTabItem gta = new GiftTabItem();
		gta.mData = _data;
		gta.CreatDragItem(_parameter);
		return gta;
	}
	
	public override void Init( )
	{
		base.Init();

		mOnBtn = transform.FindChild("on").gameObject;
		mOffBtn = transform.FindChild("off").gameObject;

		mOnBtn.SetActive (false);
		mOffBtn.SetActive (true);

		mOnLabel = transform.FindChild("on/Label").GetComponent<UILabel>();
		mOffLabel = transform.FindChild("off/Label").GetComponent<UILabel>();
		
		SetData ();
		RisEventListener ();
	}
	
	private void SetData()
	{
		mIdList = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
		ChargeShopData data = ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(mData);
		mName = data.name;   
		
		mOnLabel.text = mName;
		mOffLabel.text = mName;
	}

	private void RisEventListener()
	{
		UIEventListener.Get(mOnBtn).onClick = OnClickTab;
		UIEventListener.Get (mOffBtn).onClick = OnClickTab;
	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(root).onClick = null;
		UIEventListener.Get(mOnBtn).onClick = null;
		UIEventListener.Get (mOffBtn).onClick = null;
	}

	public void BtnOffItem()
	{
		mOnBtn.SetActive (false);
		mOffBtn.SetActive (true);
	}

	public void BtnOnItem()
	{
		mOnBtn.SetActive (true);
		mOffBtn.SetActive (false);
	}

	//组合道具点击事件
	private  void OnClickTab(GameObject go)
	{
		// The shop screen uses this name as the key into its tab and info dictionaries, which are
		// keyed by the id's text. The root name must therefore match that text.
		GiftShoppingController.getInstance().DispatchEvent("GiftShopChangeTab", root.name);
	}

	//切换列表
	void ClickTabBtn (GameObject Go)
	{
		// The loop index j, not the id, is compared with the root name and used to find sibling
		// objects.
		for(int j=0; j<mIdList.Count; j++)
		{
			if(j + string.Empty == root.name)
			{
				root.transform.FindChild("on").gameObject.SetActive(true);
				root.transform.FindChild("off").gameObject.SetActive(false);
			}
			else
			{
				root.transform.parent.FindChild(j + "/on").gameObject.SetActive(false);
				root.transform.parent.FindChild (j + "/off").gameObject.SetActive (true);
			}
			
		}
	}

	public override void OnDestroy ()
	{
		mIdList.Clear();
		mIdList = null;
		base.OnDestroy();
	}
}
