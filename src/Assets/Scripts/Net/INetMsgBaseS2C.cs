using System;

/// <summary>A message from the server: a short id, then its body (little-endian, as LHelp.Push writes).</summary>
public class INetMsgBaseS2C
{
    private short mMsgId;
    public byte[] mBody;

    public static INetMsgBaseS2C DeserialFromServer(byte[] buff, int startIndex, int len)
    {
        if (len < 2)
        {
            return null;
        }
        INetMsgBaseS2C msg = new INetMsgBaseS2C();
        msg.mMsgId = BitConverter.ToInt16(buff, startIndex);
        msg.mBody = new byte[len - 2];
        Array.Copy(buff, startIndex + 2, msg.mBody, 0, len - 2);
        return msg;
    }

    public short GetS2CMsgID()
    {
        return mMsgId;
    }
}
