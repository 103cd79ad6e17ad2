/*
 * Loads tasks from XML grouped by type. Each config/type element's value attribute is the key, and
 * its child elements become the TaskData list for that type, in file order. Config parses once,
 * and GetTaskByType and GetTaskByTypeId parse lazily, while GetAllTask returns the table as it is.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


/// <summary>
/// 任务配置
/// </summary>
public class TaskConfigVO : BaseConfigVO
{

    public string XmlName = "task_conf";

    private string mData;

    private string mDebugPath = "force/config/task_conf";

    private Dictionary<int, List<TaskData>> mLocalDic;



    public TaskConfigVO()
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
            mLocalDic = new Dictionary<int, List<TaskData>>();

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(mData);
            //< type value="1">
            XmlNodeList xnl = xml.SelectNodes("config/type");
            foreach (XmlNode xn in xnl)
            {
                int type = int.Parse(xn.Attributes.GetNamedItem("value").Value);
                List<TaskData> tasklist = new List<TaskData>();
                // Every child node is read as a task, so each must carry id, name, desc, award and
                // condition attributes.
                XmlNodeList xflist = xn.ChildNodes;
                foreach (XmlNode xf in xflist)
                {
                    TaskData task = new TaskData();
                    int id = int.Parse(xf.Attributes.GetNamedItem("id").Value);
                    string name = xf.Attributes.GetNamedItem("name").Value;
                    string desc = xf.Attributes.GetNamedItem("desc").Value;
                    int award = int.Parse(xf.Attributes.GetNamedItem("award").Value);
                    string condition = xf.Attributes.GetNamedItem("condition").Value;
                    
                    task.id = id;
                    // type comes from the enclosing element, not from the task element itself.
                    task.type = type;
                    task.name = name;
                    task.desc = desc;
                    task.award = award;
                    task.condition = condition;
                    tasklist.Add(task);

                }

                // A repeated type value makes Add throw.
                mLocalDic.Add(type, tasklist);
                
            }

            LocalConfiged = true;
        }
    }

    public Dictionary<int,List<TaskData>> GetAllTask()
    {
        // Returns the live dictionary without parsing. It is null before Config runs, and changes
        // callers make to it affect later lookups.
        return mLocalDic;
    }

    public List<TaskData> GetTaskByType(int type)
    {
        if (!LocalConfiged)
            Config();

        if (mLocalDic.ContainsKey(type))
        {
            return mLocalDic[type];
        }
        return null;
    }

    public TaskData GetTaskByTypeId(int type,int id)
    {        
        // Returns null when the type is unknown or when no task in it has the id. Ids are matched
        // by linear search, and the first match wins.
        List<TaskData> tasks = GetTaskByType(type);
        if (tasks == null)
        {
            return null;
        }
        for (int i = 0; i < tasks.Count;i++ )
        {
            if (tasks[i].id == id)
            {
                return tasks[i];
            }
        }
        return null;
    }
}

public class TaskData
{
    public int id;
    public string name;
    public string desc;
    public int type;
    public int award;
    public string condition;
}
