/*
 * Builds random player names from two lists read from randomname_conf, through a singleton created
 * on first use. Unlike the table caches, Config fills Data itself via ConfigManager.LoadText
 * before calling Load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

// Player names put together from a family name and a given name of randomname_conf.
public class RandomNameManager : BaseConfigVO
{
    private static RandomNameManager mInstance;

    private List<string> mFirstNames;

    private List<string> mLastNames;

    private RandomNameManager() : base("randomname_conf")
    {
    }

    public static RandomNameManager getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new RandomNameManager();
        }
        return mInstance;
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            Data = ConfigManager.LoadText(XmlName);
            XmlDocument xml = Load();

            //<first><field name="" /></first><last><field name="" /></last>
            mFirstNames = new List<string>();
            foreach (XmlNode xn in xml.SelectNodes("config/first/field"))
            {
                mFirstNames.Add(Str(xn, "name"));
            }
            mLastNames = new List<string>();
            foreach (XmlNode xn in xml.SelectNodes("config/last/field"))
            {
                mLastNames.Add(Str(xn, "name"));
            }

            LocalConfiged = true;
        }
    }

    /// <summary>
    /// Reports whether the lists are loaded without starting a load.
    /// </summary>
    public bool GetConfiged()
    {
        return LocalConfiged;
    }

    public string GetName()
    {
        if (!LocalConfiged)
            Config();

        // Random.Range with int bounds excludes the upper one, so each index runs from 0 to Count
        // - 1. Picks "A" and "B" give "AB", with no separator. An empty list gives Range(0, 0),
        // which returns 0, and indexing that entry throws.
        return mFirstNames[Random.Range(0, mFirstNames.Count)] + mLastNames[Random.Range(0, mLastNames.Count)];
    }
}
