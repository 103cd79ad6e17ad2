/// <summary>The compose screen, pieces into what they make (main city, fight settle); its screen is not in this assembly.</summary>
public class ComposeController : BlankScreenController<ComposeController>
{
    public ComposeController() : base("force/ui/composeui/composeui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
