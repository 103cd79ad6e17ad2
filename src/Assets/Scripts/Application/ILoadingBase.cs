/*
 * Base for loading steps that run once per frame. Init makes startup side calls, OnUpdate advances
 * a timer, and YieldReturn pauses work by clearing Excute until that timer passes the requested
 * delay.
 */
using UnityEngine;

public class ILoadingBase
{
    public bool LoadComplete;
    public bool Excute = true;
    public float mTime;
    float stopTime;
    public ILoadingBase()
    {
    }

    public virtual void Init()
    {
        if (!GameConfig.GetWebGet())
        {
            if (CSharpRoot.Instance != null)
            {
                CSharpRoot.Instance.PayWebGet();
            }
        }

        if (GameConfig.GetShowAds() == 1)
        {
            DXIGame.ShowInterstitialAd(); //每次进入游戏调用一次
        }
    }

    public virtual void OnUpdate()
    {
        mTime += Time.deltaTime;
        if (mTime > stopTime)
        {
            Excute = true;
        }
    }

    /// <summary>
    /// Example: YieldReturn(0.2f) resets mTime, and Excute turns true again on the first frame
    /// where mTime exceeds 0.2.
    /// </summary>
    public virtual void YieldReturn(float t)
    {
        stopTime = t;
        mTime = 0f;
        Excute = false;
    }

    public virtual void Destroy()
    {
    }

}
