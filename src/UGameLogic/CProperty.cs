/*
 * Holds a set of typed properties keyed by their index in CPropertyTable, which gives each index
 * its name and type code. DeserialStream fills the set from a byte buffer, each Set method writes
 * one value by name, and each typed Get reads one back with a default. The stream and Set paths
 * store a value only under the type code the table gives its index. ToUserProperty turns the set
 * into name-keyed values, and Append merges another set into this one.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The index and buffer fields and the Pop reading methods come from IProperty.
/// </summary>
public class CProperty : IProperty
{
    /// <summary>
    /// Type codes as CPropertyTable.GetType returns them; a property whose code is not one of these
    /// cannot be parsed, set or read by the typed getters here.
    /// </summary>
    private const int EPROPERTY_CHAR = 0;
    private const int EPROPERTY_SHORT = 1;
    private const int EPROPERTY_INT = 2;
    private const int EPROPERTY_FLOAT = 3;
    private const int EPROPERTY_STRING = 5;
    private const int EPROPERTY_LONG = 6;
    private const int EPROPERTY_DOUBLE = 7;
    /// <summary>
    /// The value FindIndex returns for a name the table does not know.
    /// </summary>
    private const int INVALID_PROP_INDEX = -1;

    /// <summary>
    /// At most one entry per table index; a newly stored value replaces the old one.
    /// </summary>
    private Dictionary<int, CPropertyData> m_DicPropData;

    public CProperty()
    {
        m_DicPropData = new Dictionary<int, CPropertyData>();
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy; Append reads another set through it.
    /// </summary>
    public Dictionary<int, CPropertyData> GetData()
    {
        return m_DicPropData;
    }


    public int GetIndex()
    {
        return index;
    }


    //反序列化 从流中分解所有属性
    public void DeserialStream(byte[] _buffer, int _index)
    {
        // Records the index before parsing; this two-argument form is the only place that sets it.
        index = _index;
        DeserialStream(_buffer);
    }

    /// <summary>
    /// Expects a short count, then that many entries, each a short table index followed by its
    /// value (byte, short, int, float, ulong, double or string, by the table's type code). Entries
    /// already held are kept, and an index met again replaces the earlier value, so within one
    /// stream the last duplicate wins.
    /// </summary>
    public void DeserialStream(byte[] _buffer)
    {
        buffer = _buffer;

        // A count of zero or below reads no entries.
        short count = PopShort(buffer);

        for (int i = 0; i < count; ++i)
        {
            CPropertyData pData = null;

            short propIndex = this.PopShort(buffer);
            // The stream carries no type byte: the table's code for propIndex decides which Pop
            // reads the value.
            int type = CPropertyTable.GetType(propIndex);
            switch (type)
            {
                case EPROPERTY_CHAR:
                    byte u8Val = this.PopByte(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, u8Val);
                    break;
                case EPROPERTY_SHORT:
                    short u16Val = this.PopShort(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, u16Val);
                    break;
                case EPROPERTY_INT:
                    int u32Val = this.PopInt(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, u32Val);
                    break;
                case EPROPERTY_FLOAT:
                    float fVal = this.PopFloat(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, fVal);
                    break;
                case EPROPERTY_LONG:
                    ulong u64Val = this.PopLong(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, u64Val);
                    break;
                case EPROPERTY_DOUBLE:
                    double dVal = this.PopDouble(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, dVal);
                    break;
                case EPROPERTY_STRING:
                    string strVal = this.PopString(buffer);
                    pData = new CPropertyData();
                    pData.Init(type, strVal);
                    break;
                // A code not handled here leaves the index unstored.
                default:
                    pData = null;
                    break;
            }

            if (pData != null)
            {
                // The indexer, unlike Dictionary.Add, replaces an existing entry instead of
                // throwing on a repeated index.
                m_DicPropData[propIndex] = pData;
            }

        }
    }


    /// <summary>
    /// Builds a new name-keyed copy, naming each entry with CPropertyTable.GetName and picking the
    /// getter by the table's type code. Entries of an unhandled code are left out, and if two
    /// indexes share a name, the one enumerated later wins.
    /// </summary>
    public CDataProperty ToUserProperty()
    {
        CDataProperty props = new CDataProperty();

        Dictionary<int, CPropertyData>.Enumerator vIter = m_DicPropData.GetEnumerator();

        while (vIter.MoveNext())
        {
            int nProp = CPropertyTable.GetType(vIter.Current.Key);

            string nTag = CPropertyTable.GetName(vIter.Current.Key);
            switch (nProp)
            {
                case EPROPERTY_CHAR:
                    // CDataProperty has no byte overload, so the byte goes through Add(string,
                    // short) and must be read back as Get<short>.
                    props.Add(nTag, vIter.Current.Value.GetByte());
                    break;
                case EPROPERTY_SHORT:
                    props.Add(nTag, vIter.Current.Value.GetShort());
                    break;
                case EPROPERTY_INT:
                    props.Add(nTag, vIter.Current.Value.GetInt());
                    break;
                case EPROPERTY_FLOAT:
                    props.Add(nTag, vIter.Current.Value.GetFloat());
                    break;
                case EPROPERTY_LONG:
                    props.Add(nTag, vIter.Current.Value.GetLong());
                    break;
                case EPROPERTY_DOUBLE:
                    props.Add(nTag, vIter.Current.Value.GetDouble());
                    break;
                case EPROPERTY_STRING:
                    props.Add(nTag, vIter.Current.Value.GetWideStr());
                    break;
                default:
                    break;
            }
        }
        return props;
    }

    /// <summary>
    /// Stores a value only when the table knows the name and types it as char; any other name or
    /// type is ignored without error. Each call stores a new CPropertyData in place of any earlier
    /// one.
    /// </summary>
    public void SetByte(string propname, byte val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_CHAR)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_CHAR, val);
        m_DicPropData[nIndex] = pData;
    }

    /// <summary>
    /// Same rules as SetByte, for the short code.
    /// </summary>
    public void SetShort(string propname, short val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_SHORT)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_SHORT, val);
        m_DicPropData[nIndex] = pData;
    }

    public void SetInt(string propname, int val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        // Example: a name the table types as short fails this check, so its stored short is left
        // unchanged.
        if (CPropertyTable.GetType(nIndex) != EPROPERTY_INT)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_INT, val);
        m_DicPropData[nIndex] = pData;
    }

    public void SetFloat(string propname, float val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_FLOAT)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_FLOAT, val);
        m_DicPropData[nIndex] = pData;
    }

    /// <summary>
    /// A null string is stored like any other value and reads back as null.
    /// </summary>
    public void SetString(string propname, string val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_STRING)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_STRING, val);
        m_DicPropData[nIndex] = pData;
    }

    public void SetDouble(string propname, double val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_DOUBLE)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_DOUBLE, val);
        m_DicPropData[nIndex] = pData;
    }

    public void SetLong(string propname, ulong val)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_LONG)
        {
            return;
        }

        CPropertyData pData = new CPropertyData();
        pData.Init(EPROPERTY_LONG, val);
        m_DicPropData[nIndex] = pData;
    }

    /// <summary>
    /// Returns the stored object itself, so changes to it change this set; returns null when the
    /// name is unknown or has no value. Unlike the typed getters, it does not check the type code.
    /// </summary>
    public CPropertyData GetPropData(string propname)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return null;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return null;
        }

        return m_DicPropData[nIndex];
    }

    /// <summary>
    /// Falls back to defaultVal when the name is unknown, when the table does not type it as char,
    /// or when nothing is stored under it.
    /// </summary>
    public byte GetByte(string propname, byte defaultVal)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return defaultVal;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_CHAR)
        {
            return defaultVal;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return defaultVal;
        }

        return m_DicPropData[nIndex].GetByte();
    }

    public short GetShort(string propname, short sDefault)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return sDefault;
        }

        // A name typed as int returns sDefault here even when a value is stored; GetInt reads it.
        if (CPropertyTable.GetType(nIndex) != EPROPERTY_SHORT)
        {
            return sDefault;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return sDefault;
        }

        return m_DicPropData[nIndex].GetShort();
    }

    public int GetInt(string propname, int nDefault)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return nDefault;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_INT)
        {
            return nDefault;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return nDefault;
        }

        return m_DicPropData[nIndex].GetInt();
    }

    public ulong GetLong(string propname, ulong lDefault)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return lDefault;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_LONG)
        {
            return lDefault;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return lDefault;
        }

        return m_DicPropData[nIndex].GetLong();
    }

    public float GetFloat(string propname, float fDefault)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return fDefault;
        }

        if (CPropertyTable.GetType(nIndex) != EPROPERTY_FLOAT)
        {
            return fDefault;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return fDefault;
        }

        return m_DicPropData[nIndex].GetFloat();
    }

    public string GetWideStr(string propname, string strDefault)
    {
        int nIndex = CPropertyTable.FindIndex(propname);
        if (nIndex == INVALID_PROP_INDEX)
        {
            return strDefault;
        }

        // With a null default, a missing string reads as null.
        if (CPropertyTable.GetType(nIndex) != EPROPERTY_STRING)
        {
            return strDefault;
        }

        if (!m_DicPropData.ContainsKey(nIndex))
        {
            return strDefault;
        }

        return m_DicPropData[nIndex].GetWideStr();
    }


    /// <summary>
    /// Copies every entry of other into this set, replacing values at the same index and keeping
    /// the rest; a null or empty other changes nothing. The CPropertyData objects are shared, not
    /// copied, so both sets hold the same instances.
    /// </summary>
    public void Append(CProperty other)
    {
        if (other == null || 0 >= other.GetCount())
        {
            return;
        }

        Dictionary<int, CPropertyData> bak = other.GetData();

        foreach (int iter in bak.Keys)
        {
            if (m_DicPropData.ContainsKey(iter))
            {
                m_DicPropData[iter] = bak[iter];
            }
            else
            {
                m_DicPropData.Add(iter, bak[iter]);
            }

        }
    }



    //根据index查找keyname
    private string GetKeyName(int nIndex)
    {
        return CPropertyTable.GetName(nIndex);
    }

    public int GetCount()
    {
        return m_DicPropData.Count;
    }

    /// <summary>
    /// Drops every entry and the buffer reference; the index set by DeserialStream stays as it was.
    /// </summary>
    public void Clear()
    {
        m_DicPropData.Clear();
        buffer = null;
    }
}
