using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class StoryConfigVO : BaseConfigVO
{

    public string XmlName = "story_conf";

    private string mData;

    private string mDebugPath = "force/config/story_conf";

    private Dictionary<int, List<StoryData>> mLocalDic;


    public StoryConfigVO()
    {

    }

    public string Data
    {
        set
        {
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
            mLocalDic = new Dictionary<int, List<StoryData>>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            //<story id="101000">

            //<field id="1" name="name" text="text" icon="1012" />
            XmlNodeList sNode = xml.SelectNodes("config/story");

            foreach (XmlNode sn in sNode)
            {
                int outid = int.Parse(sn.Attributes.GetNamedItem("id").Value);
                List<StoryData> datalist = new List<StoryData>();
                // Every child node is read as a field, so a comment or text node inside a story
                // element would have null Attributes and throw.
                XmlNodeList xflist = sn.ChildNodes;
                foreach (XmlNode xf in xflist)
                {
                    StoryData data = new StoryData();
                    int id = int.Parse(xf.Attributes.GetNamedItem("id").Value);
                    string name = xf.Attributes.GetNamedItem("name").Value;
                    string text = xf.Attributes.GetNamedItem("text").Value;
                    string icon = xf.Attributes.GetNamedItem("icon").Value;
                    data.id = id;
                    data.name = name;
                    data.text = text;
                    data.icon = icon;
                    datalist.Add(data);

                }

                // A repeated story id throws on Add.
                mLocalDic.Add(outid, datalist);

            }

            LocalConfiged = true;
        }
    }

    public List<StoryData> GetStory(int id)
    {
        if (!LocalConfiged)
            Config();
		// An unknown id logs an error and returns a new empty list that is not cached, so callers
		// never get null.
		if(!mLocalDic.ContainsKey(id)){
			Debug.LogError("storyid:"+id);
			return new List<StoryData>();
		}
        // This is the cached list itself, so changes by the caller affect later lookups.
        return mLocalDic[id];
    }
}


public class StoryData
{
    public int id;
    public string name;
    public string text;
    public string icon;
}
