/// <summary>The novice pack offer shown on quitting (main city); its screen is not in this assembly.</summary>
public class EndNovicePackageController : BlankScreenController<EndNovicePackageController>
{
    public EndNovicePackageController() : base("force/ui/endnovicepackageui/endnovicepackageui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
