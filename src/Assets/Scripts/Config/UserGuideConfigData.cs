/*
 * Parses userguide_conf into guides keyed by id, each holding its step indexes in document order;
 * GetAllSteps parses on its first call.
 */
using System.Collections.Generic;
using System.Xml;

public class UserGuideConfigVO : BaseConfigVO
{
    private Dictionary<int, StepDataDic> mLocalDic;

    public UserGuideConfigVO() : base("userguide_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, StepDataDic>();

            //<guide id="1"><step index="1" /></guide>
            foreach (XmlNode gn in Load().SelectNodes("config/guide"))
            {
                StepDataDic guide = new StepDataDic();
                guide.id = Int(gn, "id");
                guide.mUserSteps = new List<StepData>();
                foreach (XmlNode sn in gn.SelectNodes("step"))
                {
                    StepData sd = new StepData();
                    sd.index = Int(sn, "index");
                    guide.mUserSteps.Add(sd);
                }
                // A repeated guide id makes Add throw, which stops the parse with LocalConfiged
                // still false.
                mLocalDic.Add(guide.id, guide);
            }

            LocalConfiged = true;
        }
    }

    public Dictionary<int, StepDataDic> GetAllSteps()
    {
        if (!LocalConfiged)
            Config();

        // This is the cached dictionary itself, so a caller that changes it changes what later
        // calls return.
        return mLocalDic;
    }
}

public class StepDataDic
{
    public int id;
    public List<StepData> mUserSteps;
}

public class StepData
{
    public int index;
}
