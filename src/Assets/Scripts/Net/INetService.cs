using System.Collections.Generic;

/// <summary>The net service: server messages are queued as they arrive and handed on each frame; the handler of a message listens to "Msg_" + its id.</summary>
public class INetService
{
    public static INetService Service = null;

    private Queue<INetMsgBaseS2C> mReceived = new Queue<INetMsgBaseS2C>();

    public static void Init()
    {
        Service = new INetService();
    }

    public void DispatchMessage(INetMsgBaseS2C msg)
    {
        mReceived.Enqueue(msg);
    }

    public void OnUpdate()
    {
        while (mReceived.Count > 0)
        {
            INetMsgBaseS2C msg = mReceived.Dequeue();
            IClientEventManager.ClientDispatcher.DispatchEvent("Msg_" + msg.GetS2CMsgID(), msg);
        }
    }

    public void SendMsgStruct(CMsgSceneLoaded msg)
    {
        if (!CSharpInterface.IsValid())
        {
            DebugTool.Log("net not connected, message " + CMsgSceneLoaded.MsgId + " not sent");
            return;
        }
        CSharpInterface.Send(msg.Serial());
    }
}
