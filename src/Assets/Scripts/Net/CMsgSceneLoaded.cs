/// <summary>Tells the server that the client's scene has loaded: the message id and no body.</summary>
public class CMsgSceneLoaded
{
    public const short MsgId = 1;

    public byte[] Serial()
    {
        BetterList<byte> buffer = new BetterList<byte>();
        LHelp.Push(buffer, MsgId);
        return buffer.ToArray();
    }
}
