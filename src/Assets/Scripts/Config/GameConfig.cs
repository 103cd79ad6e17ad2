/*
 * Reads setting_conf once, when the first key is asked for, into a dictionary from key to string
 * value, and every getter parses its value from there.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

// The build's channel and feature switches (setting_conf: <field key="" value="" />).
public static class GameConfig
{
    private static Dictionary<string, string> mSettings;

    private static string Get(string key)
    {
        // The dictionary is stored only after the whole file is read, so a duplicate key, which
        // makes Add throw, leaves it null and the next call reads the file again.
        if (mSettings == null)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(ConfigManager.LoadText("setting_conf"));
            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (XmlNode xn in xml.SelectNodes("config/field"))
            {
                settings.Add(xn.Attributes.GetNamedItem("key").Value, xn.Attributes.GetNamedItem("value").Value);
            }
            mSettings = settings;
        }
        // A key absent from setting_conf throws KeyNotFoundException rather than falling back to a
        // default.
        return mSettings[key];
    }

    private static int GetInt(string key)
    {
        // Invariant culture; a value that is not an integer throws FormatException.
        return int.Parse(Get(key), CultureInfo.InvariantCulture);
    }

    // 0 free (diamond and gold shops), 1 full (NotDiamondshop), 2 direct payment: see GreenVersions
    public static int GetGreenVersions() { return GetInt("greenversions"); }

    public static int GetShowAds() { return GetInt("showads"); }

    /// <summary>
    /// Only the exact value 1 counts as on.
    /// </summary>
    public static bool GetWebGet() { return GetInt("webget") == 1; }

    public static int GetWhite() { return GetInt("white"); }

    public static int GetNoticeOn() { return GetInt("noticeon"); }

    public static string GetNoticeTitle() { return Get("noticetitle"); }

    public static string GetNoticeContent() { return Get("noticecontent"); }

    public static string GetNoticeCopyRight() { return Get("noticecopyright"); }

    public static string GetNoticeParam() { return Get("noticeparam"); }

    public static int GetCash() { return GetInt("cash"); }

    public static string GetCashParam() { return Get("cashparam"); }

    public static int GetChargeCoinType() { return GetInt("chargecointype"); }

    public static int GetChargeDiamondType() { return GetInt("chargediamondtype"); }

    public static int GetChargeLucky() { return GetInt("chargelucky"); }

    public static int GetChargeMaxHero() { return GetInt("chargemaxhero"); }

    public static int GetChargeNewUser() { return GetInt("chargenewuser"); }

    public static int GetChargeSuit() { return GetInt("chargesuit"); }

    public static int GetChargeSuper() { return GetInt("chargesuper"); }

    public static int GetChargeSuperSkill() { return GetInt("chargesuperskill"); }

    // chargebtn="1,1,1,1;1;1;1": the gift buttons of each screen (0 level select, ..., 3 settle)
    public static bool GetChargeBtn(int screen, int btn)
    {
        // With "1,1,1,1;1;1;1", screen 0 button 2 takes "1,1,1,1", then its third entry "1",
        // giving true; screen 1 holds a single entry, so any btn above 0 there throws
        // IndexOutOfRangeException.
        return Get("chargebtn").Split(';')[screen].Split(',')[btn] == "1";
    }
}
