/*
 * Loads missionlabel_conf on first use into a three-level tree: each label holds its rounds keyed
 * by round id, and each round lists its enemy ids in file order. GetData returns the whole label,
 * or null for an unknown id.
 */
using System.Collections.Generic;
using System.Xml;

public class MissionLabelConfigVO : BaseConfigVO
{
    private Dictionary<int, LabelMissionData> mLocalDic;

    public MissionLabelConfigVO() : base("missionlabel_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, LabelMissionData>();

            //<label id="1" map="" scenetype="2" create_pos="1">
            //  <round id="1" delay_time="3" fight_time="60" reward="2,100;6,10"><field id="3001" /></round>
            foreach (XmlNode ln in Load().SelectNodes("config/label"))
            {
                LabelMissionData lmd = new LabelMissionData();
                lmd.map = Str(ln, "map");
                lmd.sceneType = Int(ln, "scenetype");
                lmd.rolecreate = Int(ln, "create_pos");
                // Round ids only need to be unique within their own label; a repeat inside one
                // label makes Add throw.
                lmd.mRounds = new Dictionary<int, LabelRoundData>();
                foreach (XmlNode rn in ln.SelectNodes("round"))
                {
                    LabelRoundData lrd = new LabelRoundData();
                    lrd.delay_time = Float(rn, "delay_time");
                    lrd.fight_time = Int(rn, "fight_time");
                    lrd.reward = Str(rn, "reward");
                    lrd.enemys = new List<LabelEnemyData>();
                    foreach (XmlNode en in rn.SelectNodes("field"))
                    {
                        LabelEnemyData led = new LabelEnemyData();
                        led.id = Int(en, "id");
                        lrd.enemys.Add(led);
                    }
                    // With the sample row, label 1 gets round 1: a delay of 3, a fight time of 60,
                    // reward "2,100;6,10" and one enemy, 3001.
                    lmd.mRounds.Add(Int(rn, "id"), lrd);
                }
                // Added after all its rounds are parsed. A repeated label id throws here, and
                // since LocalConfiged is set only at the end, a later call rebuilds everything.
                mLocalDic.Add(Int(ln, "id"), lmd);
            }

            LocalConfiged = true;
        }
    }

    public LabelMissionData GetData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}

public class LabelMissionData
{
    public string map;
    public int sceneType;
    public int rolecreate;
    public Dictionary<int, LabelRoundData> mRounds;
}

public class LabelRoundData
{
    public float delay_time;
    public int fight_time;
    //"type,value;type,value"
    public string reward;
    public List<LabelEnemyData> enemys;
}

public class LabelEnemyData
{
    public int id;
}
