using System.Collections.Generic;
using System.Xml;

public class VipConfigVO : BaseConfigVO
{
    /// <summary>
    /// Keyed by the raw vip string, so GetVipData must be given the same text ("1-1", not "1-01").
    /// </summary>
    private Dictionary<string, VipData> mLocalDic;

    private Dictionary<int, RewardInfoData> mRewardDic;

    public VipConfigVO() : base("vip_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            XmlDocument xml = Load();

            //<field vip="1-1" item1="1" num="50" />: day 1..7 rewards of a level, "level-8" its hero
            mLocalDic = new Dictionary<string, VipData>();
            foreach (XmlNode xn in xml.SelectNodes("config/field"))
            {
                VipData vd = new VipData();
                vd.item1 = Int(xn, "item1");
                vd.num = Int(xn, "num");
                // A repeated vip string throws on Add.
                mLocalDic.Add(Str(xn, "vip"), vd);
            }

            //<reward><field vip="1" desc="" payid="" cost="10" money="10" /></reward>
            mRewardDic = new Dictionary<int, RewardInfoData>();
            foreach (XmlNode xn in xml.SelectNodes("config/reward/field"))
            {
                RewardInfoData rd = new RewardInfoData();
                rd.desc = Str(xn, "desc");
                rd.payid = Str(xn, "payid");
                rd.cost = Int(xn, "cost");
                rd.money = Int(xn, "money");
                // A repeated level throws on Add.
                mRewardDic.Add(Int(xn, "vip"), rd);
            }

            LocalConfiged = true;
        }
    }

    public VipData GetVipData(string vip)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(vip))
            return mLocalDic[vip];

        return null;
    }

    public RewardInfoData GetRewardInfoData(int vip)
    {
        if (!LocalConfiged)
            Config();

        if (mRewardDic.ContainsKey(vip))
            return mRewardDic[vip];

        return null;
    }

    // all the money paid to reach this level
    public int GetVipUpCostMoney(int vip)
    {
        // An unknown level throws here, because GetRewardInfoData returns null for it.
        return GetRewardInfoData(vip).cost;
    }

    // the money from the level below to this one
    public int GetVipUpMoney(int vip)
    {
        // An unknown level throws here, as above.
        return GetRewardInfoData(vip).money;
    }
}

public class VipData
{
    //1 diamond, 2 coin, 4000007 partner, else an item id; a hero id in slot 8
    public int item1;
    public int num;
}

public class RewardInfoData
{
    public string desc;
    public string payid;
    public int cost;
    public int money;
}
