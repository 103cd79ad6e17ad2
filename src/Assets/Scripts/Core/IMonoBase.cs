using System.Collections.Generic;
using UnityEngine;

/// <summary>A per-frame script that is not a component: SceneScriptManager ticks it.</summary>
public class IMonoBase
{
    public string ClassName;
    public bool Started;
    // seconds since the last reset, grown by the base Update
    public float time;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        Started = true;
    }

    public virtual void Update()
    {
        time += Time.deltaTime;
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void OnDestroy()
    {
    }
}

/// <summary>The registry of the IMonoBase scripts; LSharpInterface ticks it every frame.</summary>
public static class SceneScriptManager
{
    private static List<IMonoBase> mScripts = new List<IMonoBase>();
    // true between a scene switch and the end of its load: the scripts wait
    private static bool mLoading;

    public static void Init()
    {
        mScripts = new List<IMonoBase>();
        mLoading = false;
    }

    public static void SetLoadingState(bool loading)
    {
        mLoading = loading;
    }

    public static void Reg(IMonoBase mono)
    {
        if (mono == null || mScripts.Contains(mono))
        {
            return;
        }
        mScripts.Add(mono);
        mono.Awake();
    }

    public static void UnReg(IMonoBase mono)
    {
        if (mono != null && mScripts.Remove(mono))
        {
            mono.OnDestroy();
        }
    }

    public static void UnReg(string className)
    {
        UnReg(GetIMonoBase(className));
    }

    public static IMonoBase GetIMonoBase(string className)
    {
        foreach (IMonoBase mono in mScripts)
        {
            if (mono.ClassName == className)
            {
                return mono;
            }
        }
        return null;
    }

    public static void OnUpdate()
    {
        if (mLoading)
        {
            return;
        }
        // a script may register or remove scripts while it runs
        foreach (IMonoBase mono in mScripts.ToArray())
        {
            if (!mScripts.Contains(mono))
            {
                continue;
            }
            if (!mono.Started)
            {
                mono.Started = true;
                mono.Start();
            }
            mono.Update();
        }
    }

    public static void OnFixedUpdate()
    {
        if (mLoading)
        {
            return;
        }
        foreach (IMonoBase mono in mScripts.ToArray())
        {
            if (mScripts.Contains(mono))
            {
                mono.FixedUpdate();
            }
        }
    }
}
