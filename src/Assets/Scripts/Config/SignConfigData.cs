/*
 * Loads sign-in rewards from XML, one SignData per config/field element, keyed by the raw sign
 * string. Config parses once, and GetSignData triggers parsing lazily.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;



public class SignConfigVO : BaseConfigVO
{

    public string XmlName = "sign_conf";

    private string mData;

    private string mDebugPath = "force/config/sign_conf";

    private Dictionary<string, SignData> mLocalDic;


    public SignConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // Under IResManager.ResDebug the assigned value is ignored and the Resources asset at
            // mDebugPath is used.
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
            mLocalDic = new Dictionary<string, SignData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            XmlNodeList xnl = xml.SelectNodes("config/field");

            foreach (XmlNode xn in xnl)
            {
                //<field sign="1-1" item="600100" num="50" />
                SignData sdVo = new SignData();
                // The sign key is "day-vip", so "1-1" gives day 1 and vip 1. Both parts are
                // needed, or indexing arr[1] throws.
                string sign = xn.Attributes.GetNamedItem("sign").Value;
                string[] arr = sign.Split('-');
                sdVo.day = int.Parse(arr[0]);
                sdVo.vip = int.Parse(arr[1]);
                sdVo.item = int.Parse(xn.Attributes.GetNamedItem("item").Value);
                sdVo.num = int.Parse(xn.Attributes.GetNamedItem("num").Value);
                // The unsplit string is the key, so lookups must match it exactly: "01-1" and
                // "1-1" are different keys. A repeated sign makes Add throw.
                mLocalDic.Add(sign, sdVo);
            }

            LocalConfiged = true;
        }
    }

    public SignData GetSignData(string sign)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(sign))
            return mLocalDic[sign];

        // Returns null for an unknown sign.
        return null;
    }
}


public class SignData
{
    public int day;
    public int vip;
    public int item;
    public int num;
}
