/*
 * Reads values in sequence from a byte array. Each Pop call advances the shared index by the size
 * of the value it reads, so reads must follow the order and types in which the values were
 * written.
 */
using System;
using System.Text;

//属性流的读取: 从 index 处读出 LHelp.Push 写入的值, 并把 index 移过它
public class IProperty
{
    protected int index;
    protected byte[] buffer;

    //移过 len 个字节, 返回它们的起点
    private int Move(int len)
    {
        index += len;
        // With index at 4, Move(2) sets index to 6 and returns 4, the start of the value.
        return index - len;
    }

    public short PopShort(byte[] _buffer)
    {
        return BitConverter.ToInt16(_buffer, Move(2));
    }

    public byte PopByte(byte[] _buffer)
    {
        return _buffer[Move(1)];
    }

    public int PopInt(byte[] _buffer)
    {
        return BitConverter.ToInt32(_buffer, Move(4));
    }

    public float PopFloat(byte[] _buffer)
    {
        return BitConverter.ToSingle(_buffer, Move(4));
    }

    public ulong PopLong(byte[] _buffer)
    {
        return BitConverter.ToUInt64(_buffer, Move(8));
    }

    public double PopDouble(byte[] _buffer)
    {
        return BitConverter.ToDouble(_buffer, Move(8));
    }

    //字节长度(含结尾的 '\0'), 然后是 UTF-16 字符, 最后两个字节的 '\0'
    public string PopString(byte[] _buffer)
    {
        short len = PopShort(_buffer);
        // A length of 10 moves past all 10 bytes but decodes only 8 of them, giving 4 characters
        // without the terminator. The index has already moved 2 bytes for the length itself.
        return Encoding.Unicode.GetString(_buffer, Move(len), len - 2);
    }
}
