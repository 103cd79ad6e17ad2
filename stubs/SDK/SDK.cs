// Stand-in for the payment, ads and analytics SDK (DXIGame, RENBENEXGame, FA): every call is logged; a payment
// answers unpaid ("-1"), so nothing is granted. Only a test's own call (MarkPaid) may let one payment through.
using System;
using System.Collections.Generic;

// Namespaces that the game names only in using lines; a namespace exists in an assembly only through a type.
namespace DXIGameSDK { internal static class SdkNamespace { } }

namespace LitJson { internal static class JsonNamespace { } }

public static class SdkStandIn
{
    /// <summary>Every SDK call, in order, as "Name arg, arg".</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>A payment's answer: its pay id when it went through, else "-1"; the game's start hands it to its pay callback.</summary>
    public static Action<string> Answered;

    static readonly HashSet<string> paidIds = new HashSet<string>();

    /// <summary>For tests only: the next payment of this id goes through.</summary>
    public static void MarkPaid(string payId) { paidIds.Add(payId); }

    public static void Write(string call)
    {
        Calls.Add(call);
        Console.WriteLine("[SDK] " + call);
    }

    internal static void Pay(string sdk, string payId)
    {
        Write(sdk + ".Pay " + payId);
        string answer = "-1";
        if (paidIds.Remove(payId))
        {
            answer = payId;
            Write(sdk + ".Pay " + payId + " paid");
        }
        if (Answered != null) Answered(answer);
    }
}

/// <summary>The payment and ads SDK.</summary>
public static class DXIGame
{
    public static void Pay(string payId) { SdkStandIn.Pay("DXIGame", payId); }

    public static void ShowInterstitialAd() { SdkStandIn.Write("DXIGame.ShowInterstitialAd"); }

    /// <summary>"More games".</summary>
    public static void Gengduoyouxi() { SdkStandIn.Write("DXIGame.Gengduoyouxi"); }
}

/// <summary>The second payment SDK.</summary>
public static class RENBENEXGame
{
    public static void Pay(string payId) { SdkStandIn.Pay("RENBENEXGame", payId); }
}

/// <summary>Analytics.</summary>
public class FA
{
    public static readonly FA Instance = new FA();

    public void Login() { SdkStandIn.Write("FA.Login"); }
}
