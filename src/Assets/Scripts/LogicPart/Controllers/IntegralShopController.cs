/// <summary>The label dungeon's points shop (label settle); its screen is not in this assembly.</summary>
public class IntegralShopController : BlankScreenController<IntegralShopController>
{
    public IntegralShopController() : base("force/ui/integralshopui/integralshopui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
