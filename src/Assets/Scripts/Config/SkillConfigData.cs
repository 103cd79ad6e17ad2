/*
 * Parses skill definitions from XML into SkillData records keyed by id. Config reads them once,
 * and GetSkillData triggers parsing on first use. Most attributes are required and are converted
 * straight to numbers, string arrays or a frame dictionary. Only the four effect1/effect2
 * attributes may be left out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class SkillConfigVO : BaseConfigVO
{

    public string XmlName = "skill_conf";

    private string mData;

    private string mDebugPath = "force/config/skill_conf";

    private Dictionary<int, SkillData> mLocalDic;


    public SkillConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // Under IResManager.ResDebug the value is ignored and the bundled asset at mDebugPath
            // is loaded instead.
            if (IResManager.ResDebug == false)
                mData = value;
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
            mLocalDic = new Dictionary<int, SkillData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            XmlNodeList xnl = xml.SelectNodes("config/field");

            foreach (XmlNode xn in xnl)
            {
                int id = int.Parse(xn.Attributes.GetNamedItem("id").Value);
                SkillData sVO = new SkillData();
                sVO.id = id;
                // The clientType attribute is what fills type.
                sVO.type = Int32.Parse(xn.Attributes.GetNamedItem("clientType").Value);
                sVO.hp = Int32.Parse(xn.Attributes.GetNamedItem("hp").Value);
                sVO.cd = float.Parse(xn.Attributes.GetNamedItem("cd").Value);
                sVO.per = float.Parse(xn.Attributes.GetNamedItem("per").Value);
                sVO.playanim = int.Parse(xn.Attributes.GetNamedItem("playanim").Value);
                // hitType and hurtframe are kept as comma-split strings, not numbers, so "3,7"
                // becomes {"3","7"}.
                sVO.hitType = xn.Attributes.GetNamedItem("hitType").Value.Split(new char[] { ',' });
                sVO.mp = int.Parse(xn.Attributes.GetNamedItem("mp").Value);
                sVO.hurtnum = int.Parse(xn.Attributes.GetNamedItem("hurtnum").Value);
                sVO.name = xn.Attributes.GetNamedItem("name").Value;
                sVO.icon = xn.Attributes.GetNamedItem("icon").Value;
                sVO.desc = xn.Attributes.GetNamedItem("desc").Value;
                sVO.effect = xn.Attributes.GetNamedItem("effect").Value;
                sVO.sound = xn.Attributes.GetNamedItem("sound").Value;
                sVO.skillsound = xn.Attributes.GetNamedItem("skillsound").Value;
                sVO.shaketime = float.Parse(xn.Attributes.GetNamedItem("shaketime").Value);
                sVO.shakedelay = float.Parse(xn.Attributes.GetNamedItem("shakedelay").Value);
                sVO.shaketype = xn.Attributes.GetNamedItem("shaketype").Value;
                sVO.shakesize = float.Parse(xn.Attributes.GetNamedItem("shakesize").Value);
                sVO.hurtframe = xn.Attributes.GetNamedItem("hurtframe").Value.Split(new char[] { ',' });
                sVO.hurtdistance = float.Parse(xn.Attributes.GetNamedItem("hurtdistance").Value);
                sVO.hurtparam = xn.Attributes.GetNamedItem("hurtparam").Value;
                sVO.bufftype = int.Parse(xn.Attributes.GetNamedItem("bufftype").Value);
                sVO.buffmodel = xn.Attributes.GetNamedItem("buffmodel").Value;
                sVO.warning = xn.Attributes.GetNamedItem("warning").Value;

                // The optional effect attributes are checked for null; when one is absent, the
                // field keeps its string.Empty default.
                XmlNode eff = xn.Attributes.GetNamedItem("effect1");
                if (eff != null)
                {
                    sVO.effect1 = eff.Value;
                }
                eff = xn.Attributes.GetNamedItem("effect1parent");
                if (eff != null)
                {
                    sVO.effect1parent = eff.Value;
                }
                eff = xn.Attributes.GetNamedItem("effect2");
                if (eff != null)
                {
                    sVO.effect2 = eff.Value;
                }
                eff = xn.Attributes.GetNamedItem("effect2parent");
                if (eff != null)
                {
                    sVO.effect2parent = eff.Value;
                }

                // frame holds ';'-separated "key,value" pairs, so "10,0.5;20,1" becomes {10:0.5,
                // 20:1}. Each pair needs both parts, and a repeated key makes Add throw.
                string tempframe = xn.Attributes.GetNamedItem("frame").Value;

                Dictionary<int, float> tempDic = new Dictionary<int, float>();
                
                string[] arr1 = tempframe.Split(new char[1] { ';' });
                for (int i1 = 0; i1 < arr1.Length; i1++)
                {
                    string[] arr2 = arr1[i1].Split(new char[1] { ',' });
                    tempDic.Add(int.Parse(arr2[0]), float.Parse(arr2[1]));

                }
                sVO.frame = tempDic;

                // Skill ids must be unique, or Add throws.
                mLocalDic.Add(id, sVO);
            }
            LocalConfiged = true;
        }
    }
    public SkillData GetSkillData(int id)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id];

        // Returns null for an unknown id.
        return null;
    }
}

public class SkillData
{
    public int id;
    public Dictionary<int, float> frame;
    public int playanim;
    public float shaketime;
    public float shakedelay;
    public string[] hurtframe;
    public float hurtdistance;
    public string hurtparam;
    public float cd;
    public int mp;
    /// <summary>
    /// Config always sets hurtnum, bufftype, buffmodel and warning from required attributes, so
    /// these defaults hold only for instances it did not fill.
    /// </summary>
    public int hurtnum = 1;
    public int type;
    public int bufftype = -1;
    public string buffmodel = string.Empty;
    public string warning = string.Empty;
    public string name;
    public string icon;
    public string desc;
    public int hp;
    public float per;
    public string[] hitType;
    public string shaketype;
    public float shakesize;
    public string effect;
    public string sound;
    public string skillsound;
    /// <summary>
    /// These four stay empty when the matching optional attributes are missing from the field.
    /// </summary>
    public string effect1 = string.Empty;
    public string effect1parent = string.Empty;
    public string effect2 = string.Empty;
    public string effect2parent = string.Empty;
}
