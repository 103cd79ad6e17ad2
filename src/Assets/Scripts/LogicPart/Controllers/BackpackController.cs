/// <summary>The backpack (main city); its screen is not in this assembly.</summary>
public class BackpackController : BlankScreenController<BackpackController>
{
    public BackpackController() : base("force/ui/backpackui/backpackui")
    {
    }

    public void InitUi()
    {
        OpenBlank();
    }
}
