/*
 * Holds text_conf as a key-to-text dictionary behind a singleton created on first use, which fills
 * its own Data before parsing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

// The game's texts by key (text_conf); a format text keeps the {0} its caller fills.
public class TextItemManager : BaseConfigVO
{
    private static TextItemManager mInstance;

    private Dictionary<string, string> mTexts;

    private TextItemManager() : base("text_conf")
    {
    }

    public static TextItemManager getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new TextItemManager();
        }
        return mInstance;
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            Data = ConfigManager.LoadText(XmlName);
            mTexts = new Dictionary<string, string>();

            //<field key="diamond" text="钻石" />
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                // A repeated key makes Add throw, and LocalConfiged stays false, so the next
                // GetText reloads.
                mTexts.Add(Str(xn, "key"), Str(xn, "text"));
            }

            LocalConfiged = true;
        }
    }

    public string GetText(string key)
    {
        if (!LocalConfiged)
            Config();

        string text;
        if (mTexts.TryGetValue(key, out text))
            return text;

        // A missing key is logged and the key itself is returned, so screens show the key instead
        // of null.
        Debug.LogError("no text for " + key);
        return key;
    }
}
