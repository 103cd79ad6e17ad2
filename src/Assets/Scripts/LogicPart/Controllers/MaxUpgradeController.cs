using UnityEngine;

/// <summary>
/// The offer to buy a hero's max level, from the settle screens' upgrade; its screen is not in this assembly: its buy
/// node starts the settle screen's purchase (the callback), then closes it.
/// </summary>
public class MaxUpgradeController : BlankScreenController<MaxUpgradeController>
{
    private int mType;
    private NpcObject mNpc;
    private VoidDelegate mBuy;

    public MaxUpgradeController() : base("force/ui/maxupgradeui/maxupgradeui")
    {
    }

    /// <summary>The offer's kind (1: a hero), the hero, and what buying calls.</summary>
    public void SetNpcdata(int type, NpcObject npc, VoidDelegate buy)
    {
        mType = type;
        mNpc = npc;
        mBuy = buy;
    }

    public void InitUI()
    {
        UIBase ui = OpenBlank();
        if (ui != null)
        {
            UIEventListener.Get(ui.transform.FindChild("buy").gameObject).onClick = OnClickBuy;
        }
    }

    private void OnClickBuy(GameObject go)
    {
        mBuy();
        DestroyUI();
    }
}
