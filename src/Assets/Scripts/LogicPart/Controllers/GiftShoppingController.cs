using UnityEngine;

/// <summary>The gift pack shop (UIGiftShopping): the pack shown first; its tabs talk to the window through this controller's events.</summary>
public class GiftShoppingController : IController
{
    // the gift id of the tab selected when the window opens
    private int mGiftShopTab;
    static GiftShoppingController _self = null;

    public static GiftShoppingController getInstance()
    {
        if (_self == null)
        {
            _self = new GiftShoppingController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/giftshopping/giftshopping";
    }

    public void SetGiftShopTab(int giftId)
    {
        mGiftShopTab = giftId;
    }

    public int GetGiftShopTab()
    {
        return mGiftShopTab;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIGiftShopping());
    }
}
