using System.Collections.Generic;
using System.Xml;

public class MoneyConfigVO : BaseConfigVO
{
    private List<int> mDiamondShop;

    public MoneyConfigVO() : base("money_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mDiamondShop = new List<int>();

            //<field id="1" />: the goods of the diamond mall, in order
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                mDiamondShop.Add(Int(xn, "id"));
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
}
