/// <summary>The novice pack offer (fight); its screen is not in this assembly.</summary>
public class NovicePackageController : BlankScreenController<NovicePackageController>
{
    public NovicePackageController() : base("force/ui/novicepackageui/novicepackageui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
