/*
 * Two lazily built caches over XML tables: ChargeConfigVO reads charge_conf into ChargeData by id
 * and also keeps the ids of suit rows, while ChargeShopConfigVO reads chargeshop_conf into
 * ChargeShopData by id and keeps all its ids in file order. Each getter calls Config first if the
 * table is not loaded yet, so callers need no setup call. Lookups of unknown ids return null, and
 * the id lists come back as copies.
 */
using System.Collections.Generic;
using System.Xml;

public class ChargeConfigVO : BaseConfigVO
{
    /// <summary>
    /// Filled once by Config. The id exists only as the key here, because ChargeData carries no id
    /// of its own.
    /// </summary>
    private Dictionary<int, ChargeData> mLocalDic;

    /// <summary>
    /// Ids of rows whose suit attribute is exactly 1, in file order; any other value leaves the row
    /// out.
    /// </summary>
    private List<int> mSuitIds;

    public ChargeConfigVO() : base("charge_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            // Both collections are built anew on each attempt. A Config that threw part way, for
            // example on a repeated id that Dictionary.Add rejects, therefore starts clean next
            // time, since LocalConfiged is set only at the end.
            mLocalDic = new Dictionary<int, ChargeData>();
            mSuitIds = new List<int>();

            //<field id="1013" items="1,0,60;2,0,1000" sale="6" saleorig="12" suit="0" />
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                ChargeData cd = new ChargeData();
                int id = Int(xn, "id");
                cd.items = Str(xn, "items");
                cd.sale = Float(xn, "sale");
                cd.saleorig = Float(xn, "saleorig");
                mLocalDic.Add(id, cd);
                if (Int(xn, "suit") == 1)
                    mSuitIds.Add(id);
            }

            LocalConfiged = true;
        }
    }

    public ChargeData GetChargeData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }

    public List<int> GetSuitGiftbagId()
    {
        if (!LocalConfiged)
            Config();

        // A copy, so callers can change it without touching the cache.
        return new List<int>(mSuitIds);
    }
}

public class ChargeData
{
    //"type,id,num;type,id,num": type 1 diamond, 2 coin, 3 item, 4 hero
    public string items;
    public float sale;
    public float saleorig;
}

public class ChargeShopConfigVO : BaseConfigVO
{
    private Dictionary<int, ChargeShopData> mLocalDic;

    private List<int> mIds;

    public ChargeShopConfigVO() : base("chargeshop_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ChargeShopData>();
            mIds = new List<int>();

            //<field id="1025" name="" chargetype="1" Ipurchnum="1" payid="" />
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                ChargeShopData csd = new ChargeShopData();
                csd.id = Int(xn, "id");
                csd.name = Str(xn, "name");
                csd.chargetype = Int(xn, "chargetype");
                csd.Ipurchnum = Int(xn, "Ipurchnum");
                csd.payid = Str(xn, "payid");
                mLocalDic.Add(csd.id, csd);
                mIds.Add(csd.id);
            }

            LocalConfiged = true;
        }
    }

    // a new list each call: the callers remove from it and clear it
    public List<int> GetAllGiftShopId()
    {
        if (!LocalConfiged)
            Config();

        return new List<int>(mIds);
    }

    public ChargeShopData GetChargeShopData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
}

public class ChargeShopData
{
    public int id;
    public string name;
    public int chargetype;
    //purchase limit, 0 = none
    public int Ipurchnum;
    public string payid;
}
