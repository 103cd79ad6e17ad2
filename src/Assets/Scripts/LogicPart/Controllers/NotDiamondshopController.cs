using UnityEngine;

/// <summary>The top-up offer of the full version (type 1 diamonds, 2 coins); its screen is not in this assembly, so its view opens as a plain window.</summary>
public class NotDiamondshopController : BlankScreenController<NotDiamondshopController>
{
    private int mType;

    public NotDiamondshopController() : base("force/ui/notdiamondshopui/notdiamondshopui")
    {
    }

    public override bool GetPop()
    {
        return true;
    }

    public void SetType(int type)
    {
        mType = type;
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
