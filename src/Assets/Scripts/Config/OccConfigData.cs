/*
 * Loads occ_conf on first use into OccData records keyed by id; GetOccData returns the shared
 * record, or null for an unknown id.
 */
using System.Collections.Generic;
using System.Xml;

public class OccConfigVO : BaseConfigVO
{
    private Dictionary<int, OccData> mLocalDic;

    public OccConfigVO() : base("occ_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, OccData>();

            //<field id="4000007" name="" icon="" modelicon="" quality="4" skillId="4003" desc="" />
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                OccData od = new OccData();
                od.id = Int(xn, "id");
                od.name = Str(xn, "name");
                od.icon = Str(xn, "icon");
                od.modelicon = Str(xn, "modelicon");
                od.quality = Int(xn, "quality");
                od.skillId = Int(xn, "skillId");
                od.desc = Str(xn, "desc");
                // A repeated id makes Add throw before LocalConfiged is set, so the next lookup
                // starts the load over.
                mLocalDic.Add(od.id, od);
            }

            LocalConfiged = true;
        }
    }

    public OccData GetOccData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}

public class OccData
{
    /// <summary>
    /// Unlike NpcData, the record carries its own id, copied from the same attribute as the key.
    /// </summary>
    public int id;
    public string name;
    public string icon;
    public string modelicon;
    public int quality;
    public int skillId;
    public string desc;
}
