/*
 * Loads money_conf on first use into MoneyData by id, plus a list of the ids in file order, which
 * is the diamond mall's display order. GetAllDiamondShop returns a copy of that order, and
 * GetMoneyData returns null for an unknown id.
 */
using System.Collections.Generic;
using System.Xml;

public class MoneyConfigVO : BaseConfigVO
{
    /// <summary>
    /// The dictionary keeps no dependable order, so the mall's order is held here.
    /// </summary>
    private List<int> mDiamondShop;
    private Dictionary<int, MoneyData> mMoneyData;

    public MoneyConfigVO() : base("money_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mDiamondShop = new List<int>();
            mMoneyData = new Dictionary<int, MoneyData>();

            //<field id="1" diamond="60" price="6" payid="Gold_60" />: the goods of the diamond mall, in order
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                MoneyData data = new MoneyData();
                data.id = Int(xn, "id");
                data.diamond = Int(xn, "diamond");
                data.price = Int(xn, "price");
                data.payid = Str(xn, "payid");
                mDiamondShop.Add(data.id);
                mMoneyData.Add(data.id, data);
            }

            LocalConfiged = true;
        }
    }

    public List<int> GetAllDiamondShop()
    {
        if (!LocalConfiged)
            Config();

        return new List<int>(mDiamondShop);
    }

    public MoneyData GetMoneyData(int id)
    {
        if (!LocalConfiged)
            Config();

        MoneyData data;
        // TryGetValue leaves data at null when the id is missing, so no separate check is needed.
        mMoneyData.TryGetValue(id, out data);
        return data;
    }
}

/// <summary>A good of the diamond mall: the diamonds it gives for its price.</summary>
public class MoneyData
{
    public int id;
    public int diamond;
    public int price;
    public string payid;
}
