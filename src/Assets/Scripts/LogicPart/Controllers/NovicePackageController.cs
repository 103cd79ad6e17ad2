/// <summary>The novice pack offer (fight); its screen is not in this assembly: closing it loses the fight, as the relive offer's close does.</summary>
public class NovicePackageController : BlankScreenController<NovicePackageController>
{
    public NovicePackageController() : base("force/ui/novicepackageui/novicepackageui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
        SetCloseCallBack(FightManager.GetInstance().FightLose);
    }
}
