/// <summary>
/// The offer to buy a hero's max level, from the settle screens' upgrade; its screen is not in this assembly, so the
/// settle screen's purchase (the callback) is never started from it.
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
        OpenBlank();
    }
}
