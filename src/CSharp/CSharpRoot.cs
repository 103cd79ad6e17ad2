using LSharpDLL;
using UnityEngine;

/// <summary>
/// The game's Unity-side MonoBehaviour: it boots the hot-fix assembly, forwards the engine's frames to it, and hands
/// the game's SDK calls on to the SDK (here the SDK stand-in, which logs them).
/// </summary>
public class CSharpRoot : MonoBehaviour
{
    public static CSharpRoot Instance = null;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SdkStandIn.Answered = LSharpInterface.PlayCallBack;
        LSharpInterface.Init();
    }

    void Start()
    {
        LSharpInterface.AllLoaded();
    }

    void Update()
    {
        LSharpInterface.Update();
    }

    void FixedUpdate()
    {
        LSharpInterface.FixedUpdate();
    }

    void LateUpdate()
    {
        LSharpInterface.LateUpdate();
    }

    void OnLevelWasLoaded(int level)
    {
        LSharpInterface.FunctionType(0, Application.loadedLevelName);
    }

    public void ProfileSignIn(string userId)
    {
        SdkStandIn.Write("ProfileSignIn " + userId);
    }

    public void ProfileSignOff()
    {
        SdkStandIn.Write("ProfileSignOff");
    }

    public void SetUserLevel(int level)
    {
        SdkStandIn.Write("SetUserLevel " + level);
    }

    /// <summary>Asks the payment server for the online switches; the game plays offline, so nothing comes back.</summary>
    public void PayWebGet()
    {
        SdkStandIn.Write("PayWebGet");
    }

    public void SendEvent(string eventId)
    {
        SdkStandIn.Write("SendEvent " + eventId);
    }

    public void SdkExit()
    {
        SdkStandIn.Write("SdkExit");
    }

    public void BuyItem(string item, int num, float price)
    {
        SdkStandIn.Write("BuyItem " + item + ", " + num + ", " + price);
    }

    public void UseItem(string item, int num, float price)
    {
        SdkStandIn.Write("UseItem " + item + ", " + num + ", " + price);
    }

    public void StartLevel(string level)
    {
        SdkStandIn.Write("StartLevel " + level);
    }

    public void FinishLevel(string level)
    {
        SdkStandIn.Write("FinishLevel " + level);
    }

    public void FailLevel(string level)
    {
        SdkStandIn.Write("FailLevel " + level);
    }

    public void BonusCoin(int coin)
    {
        SdkStandIn.Write("BonusCoin " + coin);
    }
}
