using System.Collections.Generic;
using UnityEngine;

/// <summary>Loads assets through Resources; a load task finishes on a later frame and raises its event.</summary>
public class IResManager
{
    // true: each config class reads its own file through Resources.Load (mDebugPath);
    // false: ConfigManager hands every config class its text (Data).
    public static bool ResDebug = false;

    private static IResManager _self = null;
    private Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
    private int mTaskCount;
    private int mTaskLoaded;

    public static IResManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new IResManager();
            }
            return _self;
        }
    }

    public Object GetRes(string path, string assetName)
    {
        Object res;
        if (!mLoaded.TryGetValue(path, out res))
        {
            res = Resources.Load(path);
            mLoaded[path] = res;
        }
        return res;
    }

    /// <summary>Loads the paths one a frame, then reports the event as the host does when a load has finished.</summary>
    public void AddResTask(List<string> paths, string completeEvent)
    {
        List<string> list = new List<string>(paths);
        mTaskCount += list.Count;
        LoadNext(list, 0, completeEvent);
    }

    private void LoadNext(List<string> paths, int index, string completeEvent)
    {
        CSharpEnumerator.Instance.YieldReturn(0f, delegate
        {
            if (index < paths.Count)
            {
                GetRes(paths[index], ComTool.GetABNameByPath(paths[index]));
                mTaskLoaded++;
                LoadNext(paths, index + 1, completeEvent);
                return;
            }
            if (mTaskLoaded == mTaskCount)
            {
                mTaskCount = mTaskLoaded = 0;
            }
            LSharpDLL.LSharpInterface.AssetsLoadComplete(completeEvent);
        });
    }

    /// <summary>The share of the paths of the running loads that are loaded.</summary>
    public float GetProgress()
    {
        return mTaskCount == 0 ? 1f : (float)mTaskLoaded / mTaskCount;
    }

    public void UnLoadRes(List<string> paths)
    {
        foreach (string path in paths)
        {
            mLoaded.Remove(path);
        }
    }
}
