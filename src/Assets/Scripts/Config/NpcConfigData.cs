/*
 * Loads npc_conf on first use into NpcData records keyed by id; GetNpcData returns the shared
 * record, or null for an unknown id. Integer fields are read through Int and scale and
 * attackDistance through Float, while type and trait stay strings.
 */
using System.Collections.Generic;
using System.Xml;

public class NpcConfigVO : BaseConfigVO
{
    private Dictionary<int, NpcData> mLocalDic;

    public NpcConfigVO() : base("npc_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, NpcData>();

            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                NpcData nd = new NpcData();
                // Kept in a local because NpcData has no id field. The id lives only as the
                // dictionary key, so a caller holding an NpcData cannot tell which id it came
                // from.
                int id = Int(xn, "id");
                nd.name = Str(xn, "name");
                nd.desc = Str(xn, "desc");
                nd.type = Str(xn, "type");
                nd.trait = Str(xn, "trait");
                nd.skillname = Str(xn, "skillname");
                nd.icon = Str(xn, "icon");
                nd.model = Str(xn, "model");
                nd.skillId = Int(xn, "skillId");
                // The attribute is spelled isboss in lower case, unlike the field, so renaming the
                // field must leave this string as it is.
                nd.isBoss = Int(xn, "isboss");
                nd.attackDistance = Float(xn, "attackDistance");
                nd.hp = Int(xn, "hp");
                nd.attack = Int(xn, "attack");
                nd.def = Int(xn, "def");
                nd.crit = Int(xn, "crit");
                nd.hurtmiss = Int(xn, "hurtmiss");
                nd.scale = Float(xn, "scale");
                nd.hpbarnum = Int(xn, "hpbarnum");
                nd.attacksound1 = Str(xn, "attacksound1");
                nd.attacksound2 = Str(xn, "attacksound2");
                nd.attacksound3 = Str(xn, "attacksound3");
                nd.beattacksound = Str(xn, "beattacksound");
                // A repeated id makes Add throw. LocalConfiged is set only after the loop, so the
                // next lookup reloads the whole table.
                mLocalDic.Add(id, nd);
            }

            LocalConfiged = true;
        }
    }

    public NpcData GetNpcData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}

public class NpcData
{
    public string name;
    public string desc;
    public string type;
    public string trait;
    public string skillname;
    public string icon;
    public string model;
    public int skillId;
    public int isBoss;
    public float attackDistance;
    public int hp;
    public int attack;
    public int def;
    public int crit;
    public int hurtmiss;
    public float scale;
    //extra bars of a boss's hp
    public int hpbarnum;
    public string attacksound1;
    public string attacksound2;
    public string attacksound3;
    public string beattacksound;
}
