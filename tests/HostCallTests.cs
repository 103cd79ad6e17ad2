/*
 * Calls LSharpInterface's entry points as the host would and checks the hints, events, sent bytes
 * and saved goods they produce. CSharpInterface.Sent collects outgoing messages.
 * CSharpInterface.Connected is what IsNetValid reports.
 */
using System.Collections.Generic;
using LSharpDLL;
using Xunit;

/// <summary>A player in the main city, and the host's calls on LSharpInterface: redeem answers, net errors, the link and the socket.</summary>
public class HostCallTests : GameHost
{
    [Fact]
    public void ARedeemAnswerGrantsItsChargesGoodsSavedWithOneHintAndAnUsedUpOrUnknownOneGrantsNothing()
    {
        int gold = Role.GetGold();
        int coin = Role.GetCoin();
        // "-1" and the used-up code dl10003 grant nothing, and together leave a single hint, the
        // used-up one.
        LSharpInterface.ExchangeCallBack("-1");
        LSharpInterface.ExchangeCallBack("dl10003");
        Assert.Equal(new List<string> { "兑换次数已用完" }, Hints());

        // Each valid code shows one hint listing its goods, giving three hints in all.
        LSharpInterface.ExchangeCallBack("dl10001");
        Assert.Contains("获得钻石*100 金币*10000 ", Hints());
        LSharpInterface.ExchangeCallBack("dl10002");
        Assert.Contains("获得复活药剂*3 烈焰之剑碎片*5 金币*20000 ", Hints());
        Assert.Equal(3, Hints().Count);

        // The goods must survive a restart: 100 diamonds, 10000 + 20000 coins, 3 of item 4005 and
        // 5 of item 5101.
        Restart();
        Assert.Equal(gold + 100, Role.GetGold());
        Assert.Equal(coin + 30000, Role.GetCoin());
        Assert.Equal(3, Role.GetItemNum(4005));
        Assert.Equal(5, Role.GetItemNum(5101));
    }

    [Fact]
    public void TheLinkResultRaisesItsEventAndANetErrorHints()
    {
        List<string> heard = new List<string>();
        IClientEventManager.ClientDispatcher.AddEventListener("Event_NetConnectFail", args => heard.Add("fail"));
        IClientEventManager.ClientDispatcher.AddEventListener("Event_NetConnectSuccess", args => heard.Add("success"));
        // 0 raises the fail event and 1 the success event, heard in call order.
        LSharpInterface.OnLinkResult(0);
        LSharpInterface.OnLinkResult(1);
        Assert.Equal(new List<string> { "fail", "success" }, heard);

        LSharpInterface.NetErrorCallBack();
        Assert.Equal(new List<string> { "网络连接失败，请检查网络后重试" }, Hints());
    }

    [Fact]
    public void TheSceneLoadedMessageGoesOnlyOnAConnectedSocketAndAServerMessageReachesItsHandlerOnTheNextFrame()
    {
        // Cleared so traffic sent earlier doesn't count.
        CSharpInterface.Sent.Clear();
        Assert.False(LSharpInterface.IsNetValid());
        LSharpInterface.MsgSceneLoaded();
        Assert.Empty(CSharpInterface.Sent);
        CSharpInterface.Connected = true;
        Assert.True(LSharpInterface.IsNetValid());
        LSharpInterface.MsgSceneLoaded();
        CSharpInterface.Connected = false;
        // Only the call made while connected sent, and its message is the two bytes 1, 0.
        Assert.Equal(new[] { new byte[] { 1, 0 } }, CSharpInterface.Sent);

        List<INetMsgBaseS2C> handled = new List<INetMsgBaseS2C>();
        IClientEventManager.ClientDispatcher.AddEventListener("Msg_7", args => handled.Add((INetMsgBaseS2C)args));
        // The id 7 message with body 42, 43 reaches Msg_7 on the next frame, not inside
        // ReceiveS2C; the one-byte buffer yields no handled message.
        LSharpInterface.ReceiveS2C(new byte[] { 7, 0, 42, 43 }, 0, 4);
        LSharpInterface.ReceiveS2C(new byte[] { 7 }, 0, 1);
        Assert.Empty(handled);
        Run(0f);
        Assert.Single(handled);
        Assert.Equal(new byte[] { 42, 43 }, handled[0].mBody);
    }
}
