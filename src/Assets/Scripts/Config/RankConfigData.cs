/*
 * Loads a rank table from XML text and serves it as RankData records keyed by id. The Data setter
 * stores the XML, or the bundled text asset at mDebugPath when IResManager.ResDebug is set. Config
 * parses every config/rank/field element into mLocalDic once and sets the inherited LocalConfiged
 * flag. Each getter calls Config first if that has not yet happened, so Data must be assigned
 * before the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RankConfigVO : BaseConfigVO
{

    public string XmlName = "Rank_conf";

    private string mData;

    private string mDebugPath = "force/config/Rank_conf";

    private Dictionary<int, RankData> mLocalDic;


    public RankConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // In debug mode the assigned value is discarded and the text is read from Resources; a
            // missing asset leaves ta null, and the next line then throws.
            if (IResManager.ResDebug == false)
            {
                mData = value;
            }
            else
            {
                TextAsset ta = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
        }
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, RankData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            XmlNodeList xnl = xml.SelectNodes("config/rank/field");

            foreach (XmlNode xn in xnl)
            {
                // Each field needs id, name, passnum, time and change attributes. A missing one
                // makes GetNamedItem return null and reading .Value throw, and a non-numeric value
                // makes int.Parse throw.
                int id = int.Parse(xn.Attributes.GetNamedItem("id").Value);
                string name = xn.Attributes.GetNamedItem("name").Value;
                int passnum = int.Parse(xn.Attributes.GetNamedItem("passnum").Value);
                int time = int.Parse(xn.Attributes.GetNamedItem("time").Value);
                int rankchange = int.Parse(xn.Attributes.GetNamedItem("change").Value);

                RankData pVo = new RankData();
                pVo.id = id;
                pVo.name = name;
                pVo.passnum = passnum;
                pVo.time = time;
                pVo.rankchange = rankchange;
                // Add throws on a repeated id, so ids must be unique across the file.
                mLocalDic.Add(id, pVo);

            }
            LocalConfiged = true;
        }
    }

    public RankData GetRankData(int id)
    {
        if (!LocalConfiged)
            Config();

        // Unknown ids return null rather than throwing.
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
    public List<int> GetAllRankId()
    {
        if (!LocalConfiged)
            Config();

        List<int> result = new List<int>();

        // Keys are copied into a new list, so callers can change the result without touching the
        // table; its order follows dictionary enumeration.
        foreach (int id in mLocalDic.Keys)
        {
            result.Add(id);
        }

        return result;
    }
    public List<RankData> GetAllRankData()
    {
        if (!LocalConfiged)
            Config();

        List<RankData> result = new List<RankData>();

        foreach (RankData vo in mLocalDic.Values)
        {
            result.Add(vo);
        }
        return result;
    }
    

}

public class RankData
{
    public int id;
    public string name;
    public int passnum;
    public int time;
    public int rankchange;
}
