/*
 * Gift shop screen. One tab item and one info panel are built for each gift shop id in the config,
 * and both are stored under the id's text. The opening tab comes from GiftShoppingController.
 * After that, a GiftShopChangeTab event from any tab reaches both ChangeTab and ChangeInfo, which
 * turn off the previous selection and turn on the new one. Destroy unhooks the events before
 * tearing down each item.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class UIGiftShopping : UIBase
{
	//滑动列表
	private UIScrollView mScrollerViewTab;
	private UIScrollBar mScrollerBarTab;
	private Transform mScrollerViewInfo ;

	//close按键
	private GameObject mClose ;

	//列表
	private Transform mTabParent;
	private GameObject mTabItem;

	private Transform mInfoParent;
	private GameObject mInfoItem;

	//列表
	public Dictionary<string, GiftTabItem> mGiftTabItems;              
	public Dictionary<string, GiftInfoItem> mGiftInfoItems;   

	//点击的列表
	private GiftTabItem mGiftTabItem = null;    
	//点击的列表
	private GiftInfoItem mGiftInfoItem = null;    
	//礼包编号列表
	private List<int> mIdList;
	//礼包购买限制列表
	private List<string> mAstrictshopsList; 
	//当前礼包tab
	private int mTabNum;
	
	
	public override void OnInit()
	{
		base.OnInit();
		Init();
	}

	//初始化
	private void Init()
	{
		mScrollerViewTab = this.transform.FindChild("content/CC/content/tab/itemlist").GetComponent<UIScrollView>();
		SetSortOrder(mScrollerViewTab.panel);
		
		//礼包信息列表
		mScrollerViewInfo = this.transform.FindChild("content/CC/content/info/itemlist");
		

		mTabParent = mScrollerViewTab.transform.FindChild("uigrid/gifttab");
		mTabItem = mTabParent.FindChild("tab").gameObject;
		
		mInfoParent = mScrollerViewInfo.transform.FindChild("uigrid");
		mInfoItem = mInfoParent.FindChild ("giftinfo").gameObject;
		
		mClose = transform.FindChild ("content/CC/content/bg/btn/closebtn").gameObject;

		mIdList = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();

		mAstrictshopsList = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();

		mGiftTabItems = new Dictionary<string, GiftTabItem>();
		mGiftInfoItems = new Dictionary<string, GiftInfoItem>();
		
		InitTabList();
		InitInfoList();

		mTabNum = GiftShoppingController.getInstance().GetGiftShopTab();
		// ChangeTab and ChangeInfo turn the tab number into text with ToString, so it must be one
		// of the ids or the dictionary lookup throws KeyNotFoundException.
		ChangeTab(mTabNum);
		ChangeInfo(mTabNum);

		RisEventListener();
	}

	//初始化物品列表
	private void InitTabList()
	{
		for(int i = 0; i< mIdList.Count; i ++)
		{
			// Tabs are stacked 85 units apart going down: index 0 sits at y 0, index 2 at y -170.
			float tabStep = -85;

			GiftTabItem item = null;
			DragItemData parameter = new DragItemData ();
			parameter.position = new Vector3 (0, i *tabStep , 0);
			parameter.scale = Vector3.one;
			parameter.parent = mTabParent;
			parameter.root = mTabItem;
			parameter.index = mIdList [i];
			item = GiftTabItem.CreateItem (mIdList [i], parameter);
			// Add throws on a repeated key, so the config ids must be distinct.
			mGiftTabItems.Add (mIdList[i].ToString(), item);
		}
		
	}
	
	//初始化物品列表
	private void InitInfoList()
	{
		for(int i = 0; i< mIdList.Count; i ++)
		{
			GameObject _obj = GameObjectTool.Instantiate(mInfoItem);
			_obj.SetActive(true);
			
			_obj.name = mIdList[i] + string.Empty;
			
			// All info panels sit at the origin; only one is visible at a time, through Activetrue
			// and Activefalse.
			Vector3 pos = new Vector3(0f, 0f, 0f);
			
			_obj.transform.parent = mInfoParent;
			_obj.transform.localPosition = pos;
			_obj.transform.localScale = Vector3.one;

			GiftInfoItem info = GiftInfoItem.CreateItem(mIdList[i], _obj);
			mGiftInfoItems.Add(mIdList[i].ToString(), info);
		}
	}

	//监听ui界面
	private void RisEventListener()
	{
		GiftShoppingController.getInstance().AddEventListener("GiftShopChangeTab", ChangeTab);
		GiftShoppingController.getInstance().AddEventListener("GiftShopChangeTab", ChangeInfo);
		 UIEventListener.Get(mClose.gameObject).onClick = CloseUI;

	}

	//移除ui界面
	private void RemoveListener()
	{
		GiftShoppingController.getInstance().RemoveEventListener("GiftShopChangeTab", ChangeTab);
		GiftShoppingController.getInstance().RemoveEventListener("GiftShopChangeTab", ChangeInfo);
		UIEventListener.Get(mClose.gameObject).onClick = null;

	}

	//改变列表
	private void ChangeTab(object args)
	{
		string name = args.ToString ();
		// On the first call nothing is selected yet, so only the new tab is turned on.
		if(mGiftTabItem != null)
		{
			mGiftTabItem.BtnOffItem ();
		}
		
		mGiftTabItem = mGiftTabItems [name];
		mGiftTabItem.BtnOnItem ();
	}
	
	//改变详细信息列表
	private void ChangeInfo(object args)
	{
		string name = args.ToString ();
		if(mGiftInfoItem != null)
		{
			mGiftInfoItem.Activefalse ();
		}
		
		mGiftInfoItem = mGiftInfoItems [name];
		mGiftInfoItem.Activetrue ();
	}

	//关闭事件
	private void CloseUI(GameObject go)
	{
		UIManager.CloseUI("force/ui/giftshopping/giftshopping");
	}

	//销毁ui界面
	public override void Destroy()
	{
		RemoveListener ();
		// Entries are looked up through mIdList by position, which relies on each dictionary
		// holding exactly one entry per listed id. Setting a value to null leaves Count unchanged,
		// so the loop still reaches every id.
		for(int i =0;i<mGiftTabItems.Count;i++)
		{
			mGiftTabItems[mIdList[i].ToString()].OnDestroy();
			mGiftTabItems[mIdList[i].ToString()] = null;
			
		}
		
		for(int i =0;i<mGiftInfoItems.Count;i++)
		{
			
			mGiftInfoItems[mIdList[i].ToString()].Destroy();
			mGiftInfoItems[mIdList[i].ToString()] = null;
		}
		mIdList.Clear();
		mIdList = null;
		base.Destroy();
	}
}
