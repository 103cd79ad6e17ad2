/*
 * Builds a property stream by hand and checks that CProperty reads it back. Stream writes a short
 * pair count, then for each pair a short index from CPropertyTable.FindIndex and the value at its
 * type's width. The test reads every value by name, reads them again through the CDataProperty
 * view, and then merges a second stream with Append.
 */
using Xunit;

public class PropertyTests
{
    /// <summary>
    /// Takes alternating name and value arguments, so props needs an even length and props.Length /
    /// 2 is the pair count.
    /// </summary>
    static byte[] Stream(params object[] props)
    {
        BetterList<byte> buf = new BetterList<byte>();
        // The leading short is the pair count: the first test passes seven pairs and writes 7.
        LHelp.Push(buf, (short)(props.Length / 2));
        for (int i = 0; i < props.Length; i += 2)
        {
            LHelp.Push(buf, (short)CPropertyTable.FindIndex((string)props[i]));
            object v = props[i + 1];
            // The boxed type picks the width, so an int literal is written as an int; callers cast
            // to byte, short or ulong to get those widths, and a type not listed here adds no
            // value bytes.
            if (v is byte) LHelp.Push(buf, (byte)v);
            if (v is short) LHelp.Push(buf, (short)v);
            if (v is int) LHelp.Push(buf, (int)v);
            if (v is ulong) LHelp.Push(buf, (ulong)v);
            if (v is string) LHelp.Push(buf, (string)v, 32);
            // LHelp writes no float or double: their bytes as BitConverter gives them
            if (v is float) foreach (byte b in System.BitConverter.GetBytes((float)v)) buf.Add(b);
            if (v is double) foreach (byte b in System.BitConverter.GetBytes((double)v)) buf.Add(b);
        }
        return buf.ToArray();
    }

    [Fact]
    public void PushedStreamIsReadBackByNameAndAppendMerges()
    {
        byte[] bytes = Stream("char", (byte)7, "short", (short)-300, "int", 123456, "float", 1.5f, "long", 9876543210UL, "double", 0.25, "string", "勇者");
        CProperty p = new CProperty();
        p.DeserialStream(bytes, 0);
        // GetIndex after reading equals the array length, so the reader consumed exactly the bytes
        // the writer produced, the string included.
        Assert.Equal(bytes.Length, p.GetIndex());
        Assert.Equal(7, p.GetByte("char", 0));
        Assert.Equal(-300, p.GetShort("short", 0));
        Assert.Equal(123456, p.GetInt("int", 0));
        Assert.Equal(1.5f, p.GetFloat("float", 0f));
        Assert.Equal(9876543210UL, p.GetLong("long", 0));
        Assert.Equal("勇者", p.GetWideStr("string", ""));
        CDataProperty user = p.ToUserProperty();
        // The byte property comes back through the user view when it is asked for as a short.
        Assert.Equal((short)7, user.Get<short>("char", 0));
        Assert.Equal("勇者", user.Get("string", ""));
        Assert.Equal(0.25, user.Get("double", 0.0));

        // The second stream carries int and short again. After Append the count stays at seven and
        // both take the new values while char keeps its own, so same-named entries are replaced,
        // not duplicated.
        CProperty other = new CProperty();
        other.DeserialStream(Stream("int", 5, "short", (short)2));
        p.Append(other);
        Assert.Equal(7, p.GetCount());
        Assert.Equal(5, p.GetInt("int", 0));
        Assert.Equal(2, p.GetShort("short", 0));
        Assert.Equal(7, p.GetByte("char", 0));
    }
}
