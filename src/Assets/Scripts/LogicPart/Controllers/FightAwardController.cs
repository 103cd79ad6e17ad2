/// <summary>The award shown after a won section that has one (show_award); its screen is not in this assembly.</summary>
public class FightAwardController : BlankScreenController<FightAwardController>
{
    private int mId;

    public FightAwardController() : base("force/ui/fightherosui/fightawardui")
    {
    }

    public void SetId(int id)
    {
        mId = id;
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
