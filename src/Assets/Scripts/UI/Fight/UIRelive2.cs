/*
 * Tap-to-revive dialog. Each tap fills a heart and counts the controller's ClickNum down from 10;
 * when the count reaches zero, a revive payment starts. The pay callback event then either grants
 * the rewards of charge entry 1013 and revives, or, on "-1", closes and loses the fight. The bar
 * and its label are handed to FightReliveController, which drives them.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;


public class UIRelive2 : UIBase
{	
	private GameObject mAddBtn;
	private UISprite mBarbg;
	private UISlider mBar;
	private int mBarwidth;

	private int mFixedTime;
	private float mRatio;
	private UILabel mBarLabel;
	private UILabel mBtnLabel;
	private UISprite mHeartOn;
	private ChargeData mChargeData;
	private UILabel mPriceLabel;

	

	
	public override void OnInit()
	{
		base.OnInit();
		InitUI();
	}
	
	private void InitUI()
	{
		mAddBtn = transform.FindChild ("content/CC/content/btnok").gameObject;
		mBarbg = transform.FindChild("content/CC/content/bar/barbg").GetComponent<UISprite>() ;
		mBar = transform.FindChild ("content/CC/content/bar/bar").GetComponent<UISlider>();
		mBarLabel = transform.FindChild("content/CC/content/bar/label").GetComponent<UILabel>() ;
		mBtnLabel = transform.FindChild ("content/CC/content/btnok/label").GetComponent<UILabel>();
		mHeartOn = transform.FindChild ("content/CC/content/heart/on").GetComponent<UISprite>();
		mPriceLabel = transform.FindChild ("content/CC/content/bg/label").GetComponent<UILabel>();


		mChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData (1013);
		mPriceLabel.text = string.Format (TextItemManager.getInstance ().GetText ("packagecharge"), mChargeData.sale);
		mBtnLabel.gameObject.SetActive (false);
		mHeartOn.fillAmount = 0;
		mFixedTime = FightReliveController.getInstance().Time;
		FightReliveController.getInstance().ClickNum = 10;
		FightReliveController.getInstance().IsShowPay = false;
		FightReliveController.getInstance().IsNoUi = false;

		FightReliveController.getInstance ().InitMono (mBar,mBarLabel);

		// The price label is shown for setting 1 and hidden for 2. For any other value it keeps
		// the prefab's state.
		if (GameConfig.GetGreenVersions () == 1) {
			mPriceLabel.gameObject.SetActive (true);
		} else if (GameConfig.GetGreenVersions () == 2) {
			mPriceLabel.gameObject.SetActive (false);
		}

		RigEventListener();
	}
	private void RigEventListener()
	{
		UIEventListener.Get(mAddBtn).onClick = OnClickAdd;
		IClientEventManager.ClientDispatcher.AddEventListener ("Event_PayCallBack", OnPayCallBack);
	}
	
	private void RemoveEventListener()
	{
		UIEventListener.Get(mAddBtn).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener ("Event_PayCallBack", OnPayCallBack);
	}
	
	private void OnPayCallBack(object obj)
	{
		//添加充值金额
		string id = (string)obj;
		if(IAPPropID.IDContrains("Relive_Charge", id))
		{
			// Each ';' entry is read as type,id,num, all parsed as integers. A non-numeric field
			// throws while the list is being built, before any reward is granted.
			string[] itemlist = mChargeData.items.Split (';');
			List<CarbonReward> citem = new List<CarbonReward> ();
			foreach (string str in itemlist) {
				CarbonReward c = new CarbonReward();
				c.type = int.Parse(str.Split(',')[0]);		
				c.id = int.Parse(str.Split(',')[1]);
				c.num = int.Parse(str.Split(',')[2]);
				citem.Add(c);
			}
			for(int i = 0 ; i < citem.Count ; i ++)
			{
				CarbonReward ct = citem[i];
				// Type 2 calls AddCoin, type 1 AddGold, type 3 AddItem (except item id 4005), and
				// type 4 AddNPC with the id. Other types are skipped.
				if (ct.type == 2) {
					//金币
					ServiceManager.AddCoin (ct.num);
				} else if (ct.type == 1) {
					//钻石
					ServiceManager.AddGold (ct.num);
				} else if (ct.type == 3) {
					if(ct.id != 4005)
					{
						//道具		
						ServiceManager.AddItem (ct.id , ct.num);	
					}
				} else if (ct.type == 4) {
					//英雄
					ServiceManager.AddNPC (ct.id);
				}
				
			}

			// Rewards are all granted before the controller closes the UI and the fight revives.
			FightReliveController.getInstance().CloseUi();
			FightManager.GetInstance().Relive();
		}
		//如果id为-1 关闭弹窗
		else if(id == "-1")
		{
			FightReliveController.getInstance().CloseUi();
			FightManager.GetInstance().FightLose();
		}
	}
	
	private void OnClickAdd(GameObject go)
	{
		// Ten taps raise the fill from 0 to 0.24.
		mHeartOn.fillAmount += 0.024f;
		FightReliveController.getInstance().ClickNum--;
		if(FightReliveController.getInstance().ClickNum <= 0)
		{
			// Raising ClickNum to 1000 stops later taps from starting another payment until 1000
			// more taps.
			FightReliveController.getInstance().ClickNum = 1000;
			mBtnLabel.gameObject.SetActive(true);
			DXIGame.Pay ("Relive_Charge");
			FightReliveController.getInstance().IsShowPay = true;
		}
	}
	
	public override void Destroy()
	{
		base.Destroy();
		RemoveEventListener();
	}
}
