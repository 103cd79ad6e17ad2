/*
 * Loads hero_conf on the first call of any getter into HeroData records keyed by id, keeping the
 * ids in file order beside the dictionary. Lookups by id return the shared record or null. The id
 * getter returns a fresh list, and GetBabysData filters the ordered ids by isbaby.
 */
using System.Collections.Generic;
using System.Xml;

public class HeroConfigVO : BaseConfigVO
{
    private Dictionary<int, HeroData> mLocalDic;

    /// <summary>
    /// Keeps the file order of the ids, which the dictionary does not promise; GetAllHeroId and
    /// GetBabysData both walk this list.
    /// </summary>
    private List<int> mIds;

    public HeroConfigVO() : base("hero_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, HeroData>();
            mIds = new List<int>();

            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                HeroData hd = new HeroData();
                hd.id = Int(xn, "id");
                hd.name = Str(xn, "name");
                hd.desc = Str(xn, "desc");
                hd.icon = Str(xn, "icon");
                hd.modelicon = Str(xn, "modelicon");
                hd.shopicon = Str(xn, "shopicon");
                hd.model = Str(xn, "model");
                hd.quality = Int(xn, "quality");
                hd.natural = Int(xn, "natural");
                hd.isbaby = Int(xn, "isbaby");
                hd.levelmax = Int(xn, "levelmax");
                hd.skillId = Int(xn, "skillId");
                hd.hp = Int(xn, "hp");
                hd.attack = Int(xn, "attack");
                hd.crit = Int(xn, "crit");
                hd.hurtmiss = Int(xn, "hurtmiss");
                hd.attacksound1 = Str(xn, "attacksound1");
                hd.attacksound2 = Str(xn, "attacksound2");
                hd.attacksound3 = Str(xn, "attacksound3");
                hd.beattacksound = Str(xn, "beattacksound");
                // A repeated id makes Add throw. Because LocalConfiged is set only after the loop,
                // the next getter call rebuilds both collections from the start.
                mLocalDic.Add(hd.id, hd);
                mIds.Add(hd.id);
            }

            LocalConfiged = true;
        }
    }

    public HeroData GetHeroData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }

    public List<int> GetAllHeroId()
    {
        if (!LocalConfiged)
            Config();

        // A copy, so a caller can reorder or trim it without changing the cached order.
        return new List<int>(mIds);
    }

    public List<HeroData> GetBabysData()
    {
        if (!LocalConfiged)
            Config();

        // A new list on each call, holding the same HeroData objects as the cache, so a change to
        // an entry shows through every lookup.
        List<HeroData> babys = new List<HeroData>();
        foreach (int id in mIds)
        {
            // Only isbaby == 1 counts. With ids 1, 2, 3 where only 2 and 3 have isbaby 1, the
            // result holds the data of 2 and then 3, in that order.
            if (mLocalDic[id].isbaby == 1)
                babys.Add(mLocalDic[id]);
        }
        return babys;
    }
}

public class HeroData
{
    public int id;
    public string name;
    public string desc;
    public string icon;
    public string modelicon;
    public string shopicon;
    public string model;
    public int quality;
    public int natural;
    public int isbaby;
    public int levelmax;
    public int skillId;
    public int hp;
    public int attack;
    public int crit;
    public int hurtmiss;
    public string attacksound1;
    public string attacksound2;
    public string attacksound3;
    public string beattacksound;
}
