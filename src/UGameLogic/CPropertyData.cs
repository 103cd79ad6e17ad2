//一个属性的值 (值本身带着它的类型)
public class CPropertyData
{
    /// <summary>
    /// Only the boxed value is kept; the type argument of Init is not stored, so each getter must
    /// match the Init overload that was used.
    /// </summary>
    private object m_Value;

    public void Init(int type, byte val) { m_Value = val; }
    public void Init(int type, short val) { m_Value = val; }
    public void Init(int type, int val) { m_Value = val; }
    public void Init(int type, float val) { m_Value = val; }
    public void Init(int type, ulong val) { m_Value = val; }
    public void Init(int type, string val) { m_Value = val; }
    public void Init(int type, double val) { m_Value = val; }

    /// <summary>
    /// Each getter unboxes: GetInt on a value stored as a short throws InvalidCastException instead
    /// of widening it.
    /// </summary>
    public byte GetByte() { return (byte)m_Value; }
    public short GetShort() { return (short)m_Value; }
    public int GetInt() { return (int)m_Value; }
    public float GetFloat() { return (float)m_Value; }
    public ulong GetLong() { return (ulong)m_Value; }
    public string GetWideStr() { return (string)m_Value; }
    public double GetDouble() { return (double)m_Value; }
}
