/// <summary>The label dungeon's ranking (label settle), shown for the player's best run; its screen is not in this assembly.</summary>
public class IntegralRankController : BlankScreenController<IntegralRankController>
{
    private int mPassNum;
    private int mPassTime;

    public IntegralRankController() : base("force/ui/integralrankui/integralrankui")
    {
    }

    /// <summary>The player's best run: rounds passed and the seconds it took.</summary>
    public void SetRank(int passNum, int passTime)
    {
        mPassNum = passNum;
        mPassTime = passTime;
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
