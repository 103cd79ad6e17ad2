using UnityEngine;

/// <summary>
/// The host's socket to the game server (Unity-side code). The game plays offline: the socket is never connected,
/// so nothing is sent and the server's messages come only through LSharpInterface.ReceiveS2C.
/// </summary>
public static class CSharpInterface
{
    public static bool IsValid()
    {
        return false;
    }

    public static void Send(byte[] data)
    {
        Debug.Log("CSharpInterface: not connected, " + data.Length + " bytes not sent");
    }
}
