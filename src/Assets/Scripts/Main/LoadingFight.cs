/*
 * Fight-scene loading step polled each frame. It loads the AI and action-detail configs until each
 * reports LocalConfiged and waits for the resources FightManager preloads in Init. It pushes
 * progress to the registered LoadingWatch and sets LoadComplete once every flag is true.
 */
using LSharpDLL;
using UnityEngine;

public class LoadingFight : ILoadingBase
{
    /// <summary>
    /// The player and skill flags start true and nothing here changes them, so they never hold up
    /// completion.
    /// </summary>
    bool mPlayerReady = true;
    bool mSkillConfigReady = true;
    bool mAIConfigReady = false;
    bool mActionConfigReady = false;
    bool mResReady = false;
    LoadingWatch lw;

    public LoadingFight()
    {
    }

    public override void Init()
    {
        base.Init();
        lw = SceneScriptManager.GetIMonoBase("LoadingWatch") as LoadingWatch;
        FightManager.GetInstance().PreLoadRes();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!Excute)
        {
            return;
        }

        if (mPlayerReady && mResReady && mSkillConfigReady && mAIConfigReady && mActionConfigReady)
        {
            LoadComplete = true;
            lw.SetProgress(1);
            return;
        }
        if (!mAIConfigReady)
        {
            ConfigManager.Instance.AIConfigClass.Config();
            mAIConfigReady = ConfigManager.Instance.AIConfigClass.LocalConfiged;
        }
        else
        {
            // Once a config is ready, each later frame reports its fixed progress and pauses 0.2
            // s. The rest of the current frame still runs, so resource progress below overwrites
            // this value.
            lw.SetProgress(0.15f);
            YieldReturn(0.2f);
        }

        if (!mActionConfigReady)
        {
            ConfigManager.Instance.ActionDetailConfigClass.Config();
            mActionConfigReady = ConfigManager.Instance.ActionDetailConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.2f);
            YieldReturn(0.2f);
        }

        if (!mResReady)
        {
            mResReady = FightManager.GetInstance().ResLoaded();
            // Maps resource loading into the 0.2–1.0 range; for example, a loader progress of 0.5
            // shows 0.6.
            float p = 0.2f + 0.8f * IResManager.Instance.GetProgress();
            lw.SetProgress(p);
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        lw = null;
    }
}
