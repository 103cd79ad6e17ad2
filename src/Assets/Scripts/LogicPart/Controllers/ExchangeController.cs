/// <summary>The redeem-code dialog (main city): the code goes to the host, whose answer is LSharpInterface.ExchangeCallBack; its screen is not in this assembly.</summary>
public class ExchangeController : BlankScreenController<ExchangeController>
{
    public ExchangeController() : base("force/ui/exchangeui/exchangeui")
    {
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
