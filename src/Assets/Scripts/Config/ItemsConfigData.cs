/*
 * Loads items_conf on first use into one dictionary of ItemsData by id. Type 2 rows become
 * EquitmentData and every other type becomes PropData. The shared fields are filled after the
 * subtype branch through the base reference. GetEquitmentData narrows a lookup with as, giving
 * null both for unknown ids and for items that are not equipment.
 */
using System.Collections.Generic;
using System.Xml;

public class ItemsConfigVO : BaseConfigVO
{
    private Dictionary<int, ItemsData> mLocalDic;

    public ItemsConfigVO() : base("items_conf")
    {
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ItemsData>();

            //<field id="4005" type="1" name="" icon="" quality="3" maxnum="999" desc="" subtype="0" cardmode="" value="0" />
            //equipment (type 2) carries baseprops="PropType-PropValue|..." instead of value
            foreach (XmlNode xn in Load().SelectNodes("config/field"))
            {
                ItemsData item;
                int type = Int(xn, "type");
                if (type == 2)
                {
                    EquitmentData equip = new EquitmentData();
                    equip.baseprops = new List<EquitmentProp>();
                    // baseprops is split on '|' into pairs and each pair on '-', so "1-50|2-300"
                    // gives two props: type 1 with value 50 and type 2 with value 300. Each pair
                    // must hold two integers, because int.Parse throws on anything else and a pair
                    // without '-' has no arr[1].
                    foreach (string prop in Str(xn, "baseprops").Split('|'))
                    {
                        string[] arr = prop.Split('-');
                        EquitmentProp ep = new EquitmentProp();
                        ep.PropType = int.Parse(arr[0]);
                        ep.PropValue = int.Parse(arr[1]);
                        equip.baseprops.Add(ep);
                    }
                    item = equip;
                }
                else
                {
                    PropData prop = new PropData();
                    prop.value = Int(xn, "value");
                    item = prop;
                }
                // Set after the branch so both subtypes share one path. type is stored from the
                // value already read, so it always matches the class chosen above.
                item.id = Int(xn, "id");
                item.type = type;
                item.name = Str(xn, "name");
                item.icon = Str(xn, "icon");
                item.quality = Int(xn, "quality");
                item.maxnum = Int(xn, "maxnum");
                item.desc = Str(xn, "desc");
                item.subtype = Int(xn, "subtype");
                item.cardmode = Str(xn, "cardmode");
                mLocalDic.Add(item.id, item);
            }

            LocalConfiged = true;
        }
    }

    public ItemsData GetItemData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }

    public EquitmentData GetEquitmentData(int id)
    {
        return GetItemData(id) as EquitmentData;
    }
}

public class ItemsData
{
    public int id;
    //1 prop, 2 equipment, 3 hero piece, 4 equipment piece, 5 gem
    public int type;
    public string name;
    public string icon;
    public int quality;
    public int maxnum;
    public string desc;
    public int subtype;
    public string cardmode;
}

public class PropData : ItemsData
{
    public int value;
}

public class EquitmentData : ItemsData
{
    public List<EquitmentProp> baseprops;
}

public class EquitmentProp
{
    //1 attack, 2 hp
    public int PropType;
    public int PropValue;
}
