/// <summary>The settings (main city); its screen is not in this assembly.</summary>
public class AdjustmentsController : BlankScreenController<AdjustmentsController>
{
    public AdjustmentsController() : base("force/ui/adjustmentsui/adjustmentsui")
    {
    }

    public void InitUi()
    {
        OpenBlank();
    }
}
