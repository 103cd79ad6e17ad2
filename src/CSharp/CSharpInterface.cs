using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's socket to the game server (Unity-side code). The game plays offline: the socket is not connected unless
/// a test's own call connects it, and a message is sent only on a connected socket (kept in Sent); the server's
/// messages come only through LSharpInterface.ReceiveS2C.
/// </summary>
public static class CSharpInterface
{
    /// <summary>For tests only: the socket connected.</summary>
    public static bool Connected;

    /// <summary>The messages sent on the socket, oldest first.</summary>
    public static readonly List<byte[]> Sent = new List<byte[]>();

    public static bool IsValid()
    {
        return Connected;
    }

    public static void Send(byte[] data)
    {
        Debug.Log("CSharpInterface: " + data.Length + " bytes sent");
        Sent.Add(data);
    }
}
