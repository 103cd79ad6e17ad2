/*
 * Paid revive dialog. It shows the price and rewards of charge entry 1013, starts a payment from
 * the revive button, and waits for the pay callback event. A matching purchase resumes time,
 * revives, adds coins and closes the dialog. A callback of "-1", or the close button, closes it
 * and ends the fight as lost.
 */
using LitJson;
using System;
using UnityEngine;
using DXIGameSDK;

public class UIRelive : UIBase
{	
	private GameObject mClose;
	private GameObject mRelive;

	private string mItems;
	private float mSale;

	private UILabel mLabelMoney;
	private UILabel mLabelItem;
	private UILabel mLabelCoin;
	
	public override void OnInit()
	{
		base.OnInit();
		InitUI();
	}
	
	private void InitUI()
	{
		mClose = transform.FindChild ("content/CC/btnclose").gameObject;
		mRelive = transform.FindChild ("content/CC/btnok").gameObject;
		mLabelMoney = transform.FindChild("content/CC/LabelMoney").GetComponent<UILabel>() ;
		mLabelCoin = transform.FindChild ("content/CC/Label 1").GetComponent<UILabel>();
		mLabelItem = transform.FindChild ("content/CC/Label").GetComponent<UILabel>();

		RigEventListener();

		ChargeData c = ConfigManager.Instance.ChargeConfigClass.GetChargeData (1013);
		
		mItems = c.items;
		mSale = c.sale;

		string str = TextItemManager.getInstance ().GetText ("relive_charge");
		LHelp.SetWhiteBlackBtn (GameConfig.GetWhite () , mRelive.transform.FindChild("close/close 1").GetComponent<UISprite>() );
		mLabelMoney.text = string.Format(str,mSale.ToString());
		
		// The items text is split into entries by ';' and into fields by ','. The third field of
		// the first two entries is shown as the coin and item amounts, so fewer than two entries,
		// or fewer than three fields, throws.
		string[] ss = mItems.Split (';');
		string[] s1 = ss [0].Split (',');
		string[] s2 = ss [1].Split (',');
		
		mLabelCoin.text = s1 [2];
		mLabelItem.text = s2 [2];

	}

	private void RigEventListener()
	{
		UIEventListener.Get(mClose).onClick = OnClickClose;
		UIEventListener.Get(mRelive).onClick = OnClickRelive;
		// This listener stays active until Destroy removes it, so pay results reach this dialog
		// for as long as it exists.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
		
	}
	
	private void RemoveEventListener()
	{
		UIEventListener.Get (mClose).onClick = null;
		UIEventListener.Get (mRelive).onClick = null;
		IClientEventManager.ClientDispatcher.RemoveEventListener ("Event_PayCallBack", OnPayCallBack);
	}
	
	private void OnPayCallBack(object obj)
	{
		string id = (string)obj;
		if(IAPPropID.IDContrains("Relive_Charge",id))
		{
			Time.timeScale = 1;
			IHelp.SetGamePause(false);
			FightManager.GetInstance().Relive();
			//直接充值成功情况下
			string[] ss = mItems.Split (';');
			string[] s1 = ss [0].Split (',');
			string[] s2 = ss [1].Split (',');
			
			mLabelCoin.text = s1 [2];
			mLabelItem.text = s2 [2];
			
			// Only the first entry's amount is granted, and it is granted as coins.
			ServiceManager.ServiceScene.GetMainRole ().AddCoin (int.Parse (s1 [2]));

			UIManager.CloseUI("force/ui/fightherosui/reliveui");
		}
		//如果id为-1 关闭弹窗
		else if(id == "-1")
		{
			OnClickClose(null);
		}
	}

	private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/fightherosui/reliveui");
		FightManager.GetInstance().FightLose();
    }

	private void OnClickRelive(GameObject go)
	{
		DXIGame.Pay ("Relive_Charge");

	}
	
	public override void Destroy()
	{
		base.Destroy();
		RemoveEventListener();
		mClose = null;
		mRelive = null;
	}
}
