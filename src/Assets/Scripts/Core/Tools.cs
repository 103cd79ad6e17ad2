using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void VoidDelegate();

public delegate void IntIntDelegate(int a, int b);

public static class DebugTool
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogWithTime(string message)
    {
        Debug.Log(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
    }
}

public static class GameObjectTool
{
    /// <summary>The active object at a '/' path from a scene root.</summary>
    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>A copy of the asset or object, at the scene's root.</summary>
    public static GameObject Instantiate(UnityEngine.Object original)
    {
        return (GameObject)UnityEngine.Object.Instantiate(original);
    }

    public static void Destroy(GameObject go)
    {
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
        }
    }
}

public static class ComTool
{
    /// <summary>The bundle of an asset is named after its file: "force/sound/mainbg" is in "mainbg".</summary>
    public static string GetABNameByPath(string path)
    {
        return path.Substring(path.LastIndexOf('/') + 1).ToLower();
    }
}

/// <summary>Calls a callback after some seconds of game time, as a coroutine would; it lives across scenes.</summary>
public class CSharpEnumerator : MonoBehaviour
{
    private class Wait
    {
        public float left;
        public VoidDelegate callBack;
    }

    private static CSharpEnumerator _self = null;
    private List<Wait> mWaits = new List<Wait>();

    public static CSharpEnumerator Instance
    {
        get
        {
            if (_self == null)
            {
                GameObject go = new GameObject("CSharpEnumerator");
                DontDestroyOnLoad(go);
                _self = go.AddComponent<CSharpEnumerator>();
            }
            return _self;
        }
    }

    public void YieldReturn(float seconds, VoidDelegate callBack)
    {
        mWaits.Add(new Wait { left = seconds, callBack = callBack });
    }

    public void YieldReturn(float seconds, int a, int b, IntIntDelegate callBack)
    {
        YieldReturn(seconds, () => callBack(a, b));
    }

    void Update()
    {
        foreach (Wait wait in mWaits.ToArray())
        {
            wait.left -= Time.deltaTime;
            if (wait.left <= 0f)
            {
                mWaits.Remove(wait);
                wait.callBack();
            }
        }
    }
}

/// <summary>The game's global switches and formats.</summary>
public static class IHelp
{
    private static int mSound = 1;
    private static bool mGamePause;
    private static bool mFightOver;
    // true while the hero plays the win pose
    private static bool mPlayWinAction;

    /// <summary>Applies the saved settings (PlayerPrefs "sound": 1 on, 0 off).</summary>
    public static void SetSettings()
    {
        mSound = int.Parse(PlayerPrefs.GetString("sound", "1"));
    }

    public static int GetSound()
    {
        return mSound;
    }

    public static void SetGamePause(bool pause)
    {
        mGamePause = pause;
    }

    public static bool GetGamePause()
    {
        return mGamePause;
    }

    public static void SetFightOver(bool over)
    {
        mFightOver = over;
    }

    public static bool GetFightOver()
    {
        return mFightOver;
    }

    public static void SetPlayWinAction(bool play)
    {
        mPlayWinAction = play;
    }

    /// <summary>The camera of the scene's UI root ("UI Root/Camera").</summary>
    public static Camera GetUICamera()
    {
        return FindCamera("UI Root/Camera");
    }

    /// <summary>The scene's camera ("Main Camera").</summary>
    public static Camera GetMainCamera()
    {
        return FindCamera("Main Camera");
    }

    private static Camera FindCamera(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<Camera>();
    }

    /// <summary>100000 and more in ten thousands (万).</summary>
    public static string GetNumFormat(int num)
    {
        return num >= 100000 ? num / 10000 + "万" : num.ToString();
    }

    /// <summary>Seconds as mm:ss.</summary>
    public static string GetTimeFormal(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
