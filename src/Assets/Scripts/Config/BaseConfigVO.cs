using UnityEngine;
using System.Globalization;
using System.Xml;

public class BaseConfigVO
{
    public bool LocalConfiged;

    // The Sign, Task, SMission, Shop, Skill, Story, Rank and Recipeid config classes declare their own XmlName and Data (hiding these); the others use these.
    public string XmlName;

    protected string mData;

    public BaseConfigVO()
    {
    }

    public BaseConfigVO(string xmlName)
    {
        XmlName = xmlName;
    }

    /// <summary>
    /// Write-only. When ResDebug is on, the given value is ignored and the text is reloaded from
    /// "force/config/"+XmlName. A missing asset throws at ta.text.
    /// </summary>
    public string Data
    {
        set
        {
            if (IResManager.ResDebug == false)
            {
                mData = value;
            }
            else
            {
                TextAsset ta = Resources.Load("force/config/" + XmlName, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
        }
    }

    // A table that nobody reads row by row: configured once its text is well-formed.
    public virtual void Config()
    {
        // LoadXml throws on malformed text. LocalConfiged then stays false, so the next call
        // parses again.
        if (!LocalConfiged)
        {
            Load();
            LocalConfiged = true;
        }
    }

    protected XmlDocument Load()
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(mData);
        return xml;
    }

    protected static string Str(XmlNode xn, string name)
    {
        // A missing attribute makes GetNamedItem return null, so this throws. The overloads with a
        // default value avoid that.
        return xn.Attributes.GetNamedItem(name).Value;
    }

    protected static string Str(XmlNode xn, string name, string def)
    {
        XmlNode attr = xn.Attributes.GetNamedItem(name);
        return attr == null ? def : attr.Value;
    }

    protected static int Int(XmlNode xn, string name)
    {
        return int.Parse(Str(xn, name), CultureInfo.InvariantCulture);
    }

    protected static int Int(XmlNode xn, string name, int def)
    {
        return int.Parse(Str(xn, name, def.ToString()), CultureInfo.InvariantCulture);
    }

    protected static float Float(XmlNode xn, string name)
    {
        return float.Parse(Str(xn, name), CultureInfo.InvariantCulture);
    }
}
