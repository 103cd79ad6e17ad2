/*
 * Builds a mission chapter table from one XML text, keyed by chapter index. Config runs three
 * passes in a fixed order. First, config/chapter/field creates each SMissionData with an empty
 * subs list. Next, config/section/field appends a SubSMissionData to the chapter named by its
 * chapter attribute. Last, config/reward/field attaches star rewards through SetStarReward.
 * Sections and rewards find their chapter through the indexer, so every chapter they name must be
 * declared in the first pass, or a KeyNotFoundException ends parsing. Getters parse lazily on
 * first use, after Data has been set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SMissionConfigVO : BaseConfigVO
{

    public string XmlName = "smission_conf";

    private string mData;

    private string mDebugPath = "force/config/smission_conf";

    private Dictionary<int, SMissionData> mLocalDic;


    public SMissionConfigVO()
    {

    }

    public string Data
    {
        set
        {
            // When IResManager.ResDebug is true, the assigned value is ignored and the text comes
            // from the Resources asset at mDebugPath.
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
            mLocalDic = new Dictionary<int, SMissionData>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            XmlNodeList xnl = xml.SelectNodes("config/chapter/field");

            foreach (XmlNode xn in xnl)
            {
                //		<chapter chapter_index="1" chapter_name="复仇之路" chapter_desc="操场热敷了拉萨地方即可", />

                SMissionData mdvo = new SMissionData();

                int no = int.Parse(xn.Attributes.GetNamedItem("chapter_index").Value);
                string name = xn.Attributes.GetNamedItem("chapter_name").Value;
                string desc = xn.Attributes.GetNamedItem("chapter_desc").Value;

                mdvo.no = no;
                mdvo.name = name;
                mdvo.desc = desc;
                mdvo.subs = new List<SubSMissionData>();

                // Chapter indices must be unique; Add throws on a repeat.
                mLocalDic.Add(no, mdvo);
            }

            XmlNodeList sNode = xml.SelectNodes("config/section/field");

            foreach (XmlNode sn in sNode)
            {
                //		<section chapter="1" name="复仇之路" section_index="1" desc="哈萨克地方客户封过" time="120" fightpower="6000" create_pos="1004" story="10">
                SubSMissionData smdata = new SubSMissionData();

                int chapter = int.Parse(sn.Attributes.GetNamedItem("chapter").Value);

                smdata.no = int.Parse(sn.Attributes.GetNamedItem("section_index").Value);
                smdata.name = sn.Attributes.GetNamedItem("name").Value;
                smdata.desc = sn.Attributes.GetNamedItem("desc").Value;
                smdata.enemy = sn.Attributes.GetNamedItem("monster_arr").Value;
                smdata.isBoss = int.Parse(sn.Attributes.GetNamedItem("isboss").Value);
                smdata.map = sn.Attributes.GetNamedItem("map").Value;
                smdata.rolecreate = int.Parse(sn.Attributes.GetNamedItem("create_pos").Value);

                // story is optional; when it is absent, storyid keeps whatever value
                // SubSMissionData gives it.
                if (sn.Attributes.GetNamedItem("story") != null)
                {
                    smdata.storyid = int.Parse(sn.Attributes.GetNamedItem("story").Value);
                }
                //roundstorys="1-201316|4-201317"
                smdata.mStory = new Dictionary<int, MStoryData>();
                if (sn.Attributes.GetNamedItem("roundstorys") != null)
                {
                    string info = sn.Attributes.GetNamedItem("roundstorys").Value;

                    // The value "0" means no round stories. Otherwise "1-201316|4-201317" yields
                    // mStory[1] with storyid 201316 and mStory[4] with storyid 201317. The indexer
                    // assignment lets a repeated round overwrite the earlier entry.
                    if (info != "0")
                    {
                        string[] arr = info.Split('|');
                        for (int ai = 0; ai < arr.Length; ai++)
                        {
                            MStoryData eid = new MStoryData();
                            string[] array = arr[ai].Split('-');
                            eid.round = int.Parse(array[0]);
                            eid.storyid = int.Parse(array[1]);

                            smdata.mStory[eid.round] = eid;
                        }
                    }
					
                }

                smdata.mEnemyInfo = new Dictionary<int, MEnemyInfoData>();
                // Unlike roundstorys, enemyinfo is required. It uses the same "round-npcid|..."
                // format, with "0" for none.
                string _info = sn.Attributes.GetNamedItem("enemyinfo").Value;

                if (_info != "0")
                {
                    string[] _arr = _info.Split('|');
                    for (int ai = 0; ai < _arr.Length; ai++)
                    {
                        MEnemyInfoData eid = new MEnemyInfoData();
                        string[] array = _arr[ai].Split('-');
                        eid.round = int.Parse(array[0]);
                        eid.npcid = int.Parse(array[1]);

                        smdata.mEnemyInfo[eid.round] = eid;
                    }
                }
				
                smdata.drop_gold = int.Parse(sn.Attributes.GetNamedItem("drop_gold").Value);
                smdata.fight_time = int.Parse(sn.Attributes.GetNamedItem("time").Value);
                smdata.fightpower = int.Parse(sn.Attributes.GetNamedItem("fightpower").Value);

                //	star_time="1,115;2,100;3,80"
                string[] stArr = sn.Attributes.GetNamedItem("star_time").Value.Split(';');
                // star_time must hold at least three ';'-separated "star,value" pairs. Only the
                // first three are read, and fewer than three makes the indexing throw.
                string onest = stArr[0];
                string twost = stArr[1];
                string threest = stArr[2];

                string[] stArray = onest.Split(',');
                // For "1,115;2,100;3,80" the dictionary becomes {1:115, 2:100, 3:80}; a repeated
                // star number makes Add throw.
                Dictionary<int, int> stDic = new Dictionary<int, int>();
                stDic.Add(int.Parse(stArray[0]), int.Parse(stArray[1]));

                stArray = twost.Split(',');
                stDic.Add(int.Parse(stArray[0]), int.Parse(stArray[1]));

                stArray = threest.Split(',');
                stDic.Add(int.Parse(stArray[0]), int.Parse(stArray[1]));

                smdata.starDic = stDic;

                // Sections are appended in file order, which is the order GetSubMissionData
                // searches.
                mLocalDic[chapter].subs.Add(smdata);
            }

            XmlNodeList xn1 = xml.SelectNodes("config/reward/field");

            foreach (XmlNode xn in xn1)
            {
                //	<field chapter="0" starnum="3" index="1000" rewards="1-30-0|3-100-0|3-101-0|3-102-0|3-200-0" />
                StarReward starreward = new StarReward();
                List<CarbonReward> carbonrewards = new List<CarbonReward>();
                starreward.chapter = int.Parse(xn.Attributes.GetNamedItem("chapter").Value);
                starreward.starnum = int.Parse(xn.Attributes.GetNamedItem("starnum").Value);
                starreward.index = int.Parse(xn.Attributes.GetNamedItem("index").Value);
                string[] rewardarr = xn.Attributes.GetNamedItem("rewards").Value.Split('|');
                for (int j = 0; j < rewardarr.Length; j++)
                {
                    CarbonReward cbreward = new CarbonReward();
                    string[] rarr = rewardarr[j].Split('-');
                    //type:1:积分 2:金币 3:物品
                    cbreward.type = int.Parse(rarr[0]);
                    cbreward.id = 0;
                    cbreward.num = 0;
                    // Coin and gold entries use "type-num" and leave id at 0. Every other type
                    // uses "type-id-num", so "3-100-0" gives id 100 and num 0 when 3 is neither
                    // rtCoin nor rtGold.
                    if (cbreward.type == (int)EResourceType.rtCoin || cbreward.type == (int)EResourceType.rtGold)
                    {
                        cbreward.num = int.Parse(rarr[1]);
                    }
                    else
                    {
                        cbreward.id = int.Parse(rarr[1]);
                        cbreward.num = int.Parse(rarr[2]);
                    }
                    carbonrewards.Add(cbreward);
                }
                starreward.rewards = carbonrewards;
                // Rewards are grouped per chapter through SetStarReward, which needs that chapter
                // to be loaded already.
                SetStarReward(starreward.chapter, starreward);
            }
            LocalConfiged = true;

        }
    }
    public int GetMaxChapter()
    {
        if (!LocalConfiged)
            Config();

        // Returns the number of chapters, which matches the highest chapter index only when
        // chapters are numbered 1 to N without gaps.
        return mLocalDic.Count;
    }
    public SMissionData GetMissionData(int no)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(no))
            return mLocalDic[no];

        return null;
    }

    /// <summary>
    /// Returns the first section in the chapter whose no equals subNo, or null when either the
    /// chapter or the section is missing.
    /// </summary>
    public SubSMissionData GetSubMissionData(int no, int subNo)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(no))
        {
            SMissionData vo = mLocalDic[no];
            for (int i = 0; i < vo.subs.Count; i++)
            {
                if (vo.subs[i].no == subNo)
                {
                    return vo.subs[i];
                }

            }
        }

        return null;
    }

    public List<StarReward> GetChapterReward(int chapter)
    {
        // Does not parse on its own, so Config must already have run. It throws for an unknown
        // chapter and returns null for a chapter that got no rewards.
        return mLocalDic[chapter].starrewards;
    }
    /// <summary>
    /// Creates the chapter's reward list on first use. A reward already found there by
    /// List.Contains is logged and not added again.
    /// </summary>
    public void SetStarReward(int chapter, StarReward reward)
    {
        if (mLocalDic[chapter].starrewards == null)
        {
            mLocalDic[chapter].starrewards = new List<StarReward>();
        }
        if (!mLocalDic[chapter].starrewards.Contains(reward))
        {
            mLocalDic[chapter].starrewards.Add(reward);
        }
        else
        {
            Debug.Log("have contain reward");
        }

    }
}
