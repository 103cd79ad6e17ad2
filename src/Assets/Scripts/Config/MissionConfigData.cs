/*
 * Parses mission_conf in two passes. An inner SMissionConfigVO reads the chapter and section data
 * that both chapter kinds share. This class then indexes the chapters by number and writes the
 * section rows' extra columns onto the section objects that the inner table hands back. Each
 * getter parses on first use, and section and reward lookups are answered by the inner table.
 */
using System.Collections.Generic;
using System.Xml;

// The normal chapters have the shape of the elite ones (SMissionConfigVO reads both),
// with the try-out, scene and award columns added to the sections.
public class MissionConfigVO : BaseConfigVO
{
    private SMissionConfigVO mChapters = new SMissionConfigVO();

    private Dictionary<int, NMissionData> mLocalDic;

    public MissionConfigVO() : base("mission_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            // (with ResDebug off, as ConfigManager feeds the tables, this hands mission_conf on as it is)
            mChapters.Data = mData;
            // The inner table must be configured before the loops below ask it for chapters and
            // sections.
            mChapters.Config();
            XmlDocument xml = Load();

            mLocalDic = new Dictionary<int, NMissionData>();
            foreach (XmlNode xn in xml.SelectNodes("config/chapter/field"))
            {
                // The key is the no of the chapter that the inner table returns for chapter_index,
                // not the index itself; two rows that yield the same no make Add throw.
                SMissionData smd = mChapters.GetMissionData(Int(xn, "chapter_index"));
                NMissionData nmd = new NMissionData();
                nmd.name = smd.name;
                // A new list that holds the same section objects, so adding to or removing from it
                // leaves the inner table's list as it was.
                nmd.subs = new List<SubMissionData>(smd.subs);
                mLocalDic.Add(smd.no, nmd);
            }

            //try_obj="1-heroId" or "0-itemId" (tried in this fight), try_baby, scenetype, show_award
            foreach (XmlNode sn in xml.SelectNodes("config/section/field"))
            {
                SubMissionData smd = mChapters.GetSubMissionData(Int(sn, "chapter"), Int(sn, "section_index"));
                smd.try_obj = Str(sn, "try_obj", string.Empty);
                // An absent attribute gives the same default as the field initializer (empty, 0,
                // 1, 0); an attribute that is present but not numeric throws.
                smd.try_baby = Int(sn, "try_baby", 0);
                smd.sceneType = Int(sn, "scenetype", 1);
                smd.show_award = Int(sn, "show_award", 0);
            }

            LocalConfiged = true;
        }
    }

    public int GetMaxChapter()
    {
        if (!LocalConfiged)
            Config();

        // The count of chapter rows, which equals the highest chapter only while chapters are
        // numbered 1 to n without gaps.
        return mLocalDic.Count;
    }

    public NMissionData GetMissionData(int no)
    {
        if (!LocalConfiged)
            Config();

        // An unknown chapter number gives null instead of throwing.
        if (mLocalDic.ContainsKey(no))
            return mLocalDic[no];

        return null;
    }

    public SubMissionData GetSubMissionData(int no, int subNo)
    {
        if (!LocalConfiged)
            Config();

        return mChapters.GetSubMissionData(no, subNo);
    }

    public List<StarReward> GetChapterReward(int chapter)
    {
        if (!LocalConfiged)
            Config();

        return mChapters.GetChapterReward(chapter);
    }
}

public class NMissionData
{
    public string name;
    public List<SubMissionData> subs;
}

public class SMissionData
{
    public int no;
    public string name;
    public string desc;
    public List<SubSMissionData> subs;
    public List<StarReward> starrewards;
}

public class SubMissionData
{
    public int no;
    public string name;
    public string desc;
    //waves split on '|', each "delay;npcId_x_y,npcId_x_y"
    public string enemy;
    public int isBoss;
    public string map;
    public int rolecreate;
    public int storyid;
    public Dictionary<int, MStoryData> mStory;
    public Dictionary<int, MEnemyInfoData> mEnemyInfo;
    public int drop_gold;
    public int fight_time;
    public int fightpower;
    //stars -> seconds
    public Dictionary<int, int> starDic;
    public string try_obj = string.Empty;
    public int try_baby;
    public int sceneType = 1;
    public int show_award;
}

public class SubSMissionData : SubMissionData
{
}

public class MStoryData
{
    public int round;
    public int storyid;
}

public partial class MEnemyInfoData
{
    public int round;
    public int npcid;
}

public class StarReward
{
    public int chapter;
    public int starnum;
    //flag position in UserMission.award_geted
    public int index;
    public List<CarbonReward> rewards;
}

public class CarbonReward
{
    //1 diamond, 2 coin, 3 item, 4 hero
    public int type;
    public int id;
    public int num;
}
