using UnityEngine;

/// <summary>
/// The game's Unity-side MonoBehaviour: it boots the hot-fix assembly and hands the game's SDK calls on to the SDK
/// (here the SDK stand-in, which logs them).
/// </summary>
public class CSharpRoot : MonoBehaviour
{
    public static CSharpRoot Instance = null;

    void Awake()
    {
        Instance = this;
    }

    public void ProfileSignIn(string userId)
    {
        SdkStandIn.Write("ProfileSignIn " + userId);
    }

    public void SetUserLevel(int level)
    {
        SdkStandIn.Write("SetUserLevel " + level);
    }
}
