using System.Collections.Generic;
using System.Xml;

public class GameConfigVO : BaseConfigVO
{
    private int mBabyId;

    private int mBabyNum;

    private Dictionary<string, UpGradeData> mUpGradeDic;

    public GameConfigVO() : base("game_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            XmlDocument xml = Load();

            //<baby id="3000004" num="3" />
            XmlNode baby = xml.SelectSingleNode("config/baby");
            mBabyId = Int(baby, "id");
            mBabyNum = Int(baby, "num");

            //<upgrade><field type="1" level="2" coin="200" gold="0" /></upgrade>
            mUpGradeDic = new Dictionary<string, UpGradeData>();
            foreach (XmlNode xn in xml.SelectNodes("config/upgrade/field"))
            {
                UpGradeData ud = new UpGradeData();
                ud.coin = Int(xn, "coin");
                ud.gold = Int(xn, "gold");
                ud.upgradeEvent = new UpGradeEvent();
                mUpGradeDic.Add(Str(xn, "type") + "-" + Str(xn, "level"), ud);
            }

            LocalConfiged = true;
        }
    }

    public int GetBabyId()
    {
        if (!LocalConfiged)
            Config();

        return mBabyId;
    }

    public int GetBabyNum()
    {
        if (!LocalConfiged)
            Config();

        return mBabyNum;
    }

    // the cost of reaching level; type 1 = hero
    public UpGradeData GetUpdateCost(int type, int level)
    {
        if (!LocalConfiged)
            Config();

        UpGradeData ud;
        mUpGradeDic.TryGetValue(type + "-" + level, out ud);
        return ud;
    }
}

public class UpGradeData
{
    public int coin;
    public int gold;
    public UpGradeEvent upgradeEvent;
}

// what reaching a level sets off: a level's gift pack, which none of game_conf's upgrade rows names
public class UpGradeEvent
{
    /// <summary>A hero reached the level, upgraded from a screen (3: a settle screen); no level holds a gift to open.</summary>
    public void CheckLevelGift(int from)
    {
    }
}
