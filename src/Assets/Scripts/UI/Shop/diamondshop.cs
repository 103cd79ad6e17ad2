/*
 * Builds one purchasable diamond pack in the shop list. CreateDiamond loads its MoneyData and
 * builds the drag item, and Init fills the amount and price labels and hooks the buy button and
 * the pay callback. OnDestroy unhooks them.
 */
using UnityEngine;

/// <summary>A good of the diamond mall: its diamonds and price; buying asks the payment SDK, and a payment of its pay id grants the diamonds.</summary>
public class diamondshop : UIDragItem
{
    private MoneyData mData;
    private GameObject mBuyBtn;

    public static diamondshop CreateDiamond(int id, DragItemData parameter)
    {
        diamondshop item = new diamondshop();
        // mData is set before CreatDragItem; Init reads its diamond and price.
        item.mData = ConfigManager.Instance.MoneyConfigClass.GetMoneyData(id);
        item.CreatDragItem(parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();
        transform.FindChild("num").GetComponent<UILabel>().text = mData.diamond.ToString();
        transform.FindChild("price").GetComponent<UILabel>().text = mData.price.ToString();
        mBuyBtn = transform.FindChild("btn").gameObject;
        UIEventListener.Get(mBuyBtn).onClick = OnClickBuy;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void OnClickBuy(GameObject go)
    {
        DXIGame.Pay(mData.payid);
    }

    private void OnPayCallBack(object args)
    {
        // Every item listens to Event_PayCallBack, so each checks the returned id against its own
        // payid, and only the match adds its diamonds.
        if (!IAPPropID.IDContrains(mData.payid, (string)args))
        {
            return;
        }
        ServiceManager.ServiceScene.GetMainRole().AddGold(mData.diamond);
        string text = TextItemManager.getInstance().GetText("diamond") + "*" + mData.diamond;
        MsgHintController.getInstance().Hint(string.Format(TextItemManager.getInstance().GetText("lottery_hint_get_hint"), text));
    }

    public override void OnDestroy()
    {
        // Listeners are removed only when isSpawn is set.
        if (isSpawn)
        {
            UIEventListener.Get(mBuyBtn).onClick = null;
            IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
        }
        base.OnDestroy();
    }
}
