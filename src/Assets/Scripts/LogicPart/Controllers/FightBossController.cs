/// <summary>The warning that a boss comes; its screen is not in this assembly.</summary>
public class FightBossController : BlankScreenController<FightBossController>
{
    public FightBossController() : base("force/ui/fightherosui/fightbossui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
