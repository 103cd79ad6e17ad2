using UnityEngine;

/// <summary>The coin shop; its screen is not in this assembly, so its view opens as a plain window.</summary>
public class GoldShopController : BlankScreenController<GoldShopController>
{
    public GoldShopController() : base("force/ui/goldshopui/goldshopui")
    {
    }

    public override bool GetPop()
    {
        return true;
    }

    public void InitUi()
    {
        OpenBlank();
    }
}
