/// <summary>The lottery (main city); its screen is not in this assembly.</summary>
public class LotteryController : BlankScreenController<LotteryController>
{
    /// <summary>
    /// Binds this controller to the lottery prefab path; InitUI only opens it.
    /// </summary>
    public LotteryController() : base("force/ui/lotteryui/lotteryui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
