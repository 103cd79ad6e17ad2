/*
 * Holds boxed values by name; a later Add under the same name replaces the earlier value, whatever
 * its type.
 */
using System.Collections.Generic;

//按名字存放的属性 (CProperty.ToUserProperty 的结果)
public class CDataProperty
{
    private Dictionary<string, object> m_DicValue = new Dictionary<string, object>();

    public void Add(string name, short val) { m_DicValue[name] = val; }
    public void Add(string name, int val) { m_DicValue[name] = val; }
    public void Add(string name, float val) { m_DicValue[name] = val; }
    public void Add(string name, ulong val) { m_DicValue[name] = val; }
    public void Add(string name, string val) { m_DicValue[name] = val; }
    public void Add(string name, double val) { m_DicValue[name] = val; }

    public T Get<T>(string name, T defaultVal)
    {
        object val;
        if (!m_DicValue.TryGetValue(name, out val))
        {
            return defaultVal;
        }
        // The cast unboxes, so T must be exactly the stored type: a short read as Get<int> throws
        // InvalidCastException.
        return (T)val;
    }
}
