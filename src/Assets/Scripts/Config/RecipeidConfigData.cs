/*
 * Parses recipe XML text into PieceData records keyed by material piece id, and serves lookups
 * from that table. Data must be set before the first Config or GetData call, because parsing reads
 * the stored text once and the LocalConfiged flag then blocks any reparse.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RecipeidConfigVO : BaseConfigVO
{

    public string XmlName = "recipe_conf";

    private string mData;

    private string mDebugPath = "force/config/recipe_conf";

    private Dictionary<int, PieceData> mLocalDic;


    public RecipeidConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // In debug resource mode the assigned value is ignored, and the text is loaded from
            // the Resources asset at mDebugPath instead.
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
            mLocalDic = new Dictionary<int, PieceData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            string mTemp = string.Empty;
            string[] mStr = null;
            XmlNodeList xnl = xml.SelectNodes("config/recipe/field");

            foreach (XmlNode xn in xnl)
            {
                int index = int.Parse(xn.Attributes.GetNamedItem("recipeid").Value);
                int composeid = int.Parse(xn.Attributes.GetNamedItem("destid").Value);
                mTemp = xn.Attributes.GetNamedItem("mtrl_item").Value;

                // mtrl_item holds type, piece id and count joined by dashes; for example
                // "1-2003-10" yields type 1, pieceid 2003 and piecenum 10.
                mStr = mTemp.Split('-');

                int type = int.Parse(mStr[0]);
                int pieceid = int.Parse(mStr[1]);
                int piecenum = int.Parse(mStr[2]);

                PieceData pVo = new PieceData();
                pVo.index = index;
                pVo.composeid = composeid;
                pVo.type = type;
                pVo.pieceid = pieceid;
                pVo.piecenum = piecenum;
                // The key is pieceid rather than recipeid, so two fields with the same piece id
                // make Add throw.
                mLocalDic.Add(pieceid, pVo);

            }
            LocalConfiged = true;
        }
    }

    public PieceData GetData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        // Unknown piece ids return null rather than throwing.
        return null;
    }
}

public class PieceData
{
    public int index;
    public int type;
    public int pieceid;
    public int piecenum;
    public int composeid;
}
