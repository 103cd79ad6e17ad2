/*
 * Loads shop entries from XML into a table keyed by item id, and offers id lists filtered by tab
 * or by hot flag. Config parses each config/shop/field once. getShopsData triggers parsing lazily,
 * but the list getters read mLocalDic directly, so they need Config to have run already; before
 * that mLocalDic is still null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ShopConfigVO : BaseConfigVO
{

    public string XmlName = "shop_conf";

    private string mData;

    private string mDebugPath = "force/config/shop_conf";

    private Dictionary<int, ShopsData> mLocalDic;

    public ShopConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // With IResManager.ResDebug set, the passed text is replaced by the Resources asset at
            // mDebugPath.
            if (IResManager.ResDebug == false)
            {
                mData = value;
            }
            else
            {
                TextAsset ta = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
        }
    }

    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, ShopsData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            XmlNodeList xnl = xml.SelectNodes("config/shop/field");

            foreach (XmlNode xn in xnl)
            {
                //<field tab="1" type="1" id="1313" num="1" coin="100" gold="100" sales="1000"/>
                ShopsData vo = new ShopsData();
                // All eight attributes, hot included, are required integers; a missing one throws
                // when .Value is read on null.
                vo.tab = int.Parse(xn.Attributes.GetNamedItem("tab").Value);
                vo.type = int.Parse(xn.Attributes.GetNamedItem("type").Value);
                vo.id = int.Parse(xn.Attributes.GetNamedItem("id").Value);
                vo.num = int.Parse(xn.Attributes.GetNamedItem("num").Value);
                vo.coin = int.Parse(xn.Attributes.GetNamedItem("coin").Value);
                vo.gold = int.Parse(xn.Attributes.GetNamedItem("gold").Value);
                vo.sales = int.Parse(xn.Attributes.GetNamedItem("sales").Value);
                vo.hot = int.Parse(xn.Attributes.GetNamedItem("hot").Value);
                // Entries are keyed by id, so two entries with the same id make Add throw even if
                // their tabs differ.
                mLocalDic.Add(vo.id, vo);
            }

            LocalConfiged = true;
        }
    }
    public ShopsData getShopsData(int id)
    {
        if (!LocalConfiged)
            Config();

        // Returns null for an id not in the table.
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        return null;
    }
    public List<int> GetAllShopsId()
    {
        List<int> result = new List<int>();

        foreach (int id in mLocalDic.Keys)
        {
            result.Add(id);
        }

        return result;
    }

    /// <summary>
    /// Collects ids whose tab is 1. The following getters do the same for tabs 3, 2, 4 and 5, each
    /// building a fresh list in dictionary enumeration order.
    /// </summary>
    public List<int> GetAllHeroShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            if (vo.tab == 1)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }
    public List<int> GetAllPartnerShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            if (vo.tab == 3)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }
    public List<int> GetAllEquipmentShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            if (vo.tab == 2)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }
    public List<int> GetAllGemShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            if (vo.tab == 4)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }

    public List<int> GetAllPropShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            if (vo.tab == 5)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }

    public List<int> GetAllHotShopId()
    {
        List<int> list = new List<int>();
        foreach (ShopsData vo in mLocalDic.Values)
        {
            // The hot list cuts across tabs: every entry with hot equal to 1 is included whatever
            // its tab, so an id can appear both in a tab list and in this one.
            if (vo.hot == 1)
            {
                list.Add(vo.id);
            }
        }

        return list;
    }
}

public class ShopsData
{
    public int id;
    public int tab;
    public int type;
    public int num;
    public int coin;
    public int gold;
    public int sales;
    public int hot;
}
