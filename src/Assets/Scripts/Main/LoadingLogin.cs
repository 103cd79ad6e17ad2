/*
 * Login-scene loading step polled each frame. Init loads text items, finds the LoadingWatch and
 * starts the login resource preload. OnUpdate then advances the game, story and charge configs,
 * the resources, the rank config and the random-name data, each until it reports ready.
 * LoadComplete is set and progress forced to 1 only once all six flags are true.
 */
using UnityEngine;

public class LoadingLogin : ILoadingBase
{
    bool mResReady = false;
    bool mGameConfigReady = false;
    bool mChargeConfigReady = false;
    bool mStoryConfigReady = false;
    bool mRankConfigReady = false;
    bool mRandomConfigReady = false;

    LoadingWatch lw;

    public LoadingLogin()
    {
    }

    public override void Init()
    {
        base.Init();
        lw = SceneScriptManager.GetIMonoBase("LoadingWatch") as LoadingWatch;
        // Only the resource flag is reset here; the config flags keep any earlier ready state.
        mResReady = false;

        TextItemManager.getInstance().Config();

        LoginSceneManager.GetInstance().PreLoadRes();

    }



    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!Excute)
        {
            return;
        }
        if (mResReady && mGameConfigReady &&  mStoryConfigReady && mChargeConfigReady && mRankConfigReady && mRandomConfigReady)
        {
            lw.SetProgress(1);
            LoadComplete = true;
            return;
        }

        if (!mGameConfigReady)
        {
            ConfigManager.Instance.GameConfigClass.Config();
            mGameConfigReady = ConfigManager.Instance.GameConfigClass.LocalConfiged;
        }
        else
        {
            // Ready configs report 0.35, 0.45 and 0.5 and pause 0.1 s, but the resource step later
            // in the same frame overwrites the value while resources are still loading.
            lw.SetProgress(0.35f);
            YieldReturn(0.1f);
        }

        if (!mStoryConfigReady)
        {
            ConfigManager.Instance.StoryConfigClass.Config();
            mStoryConfigReady = ConfigManager.Instance.StoryConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.45f);
            YieldReturn(0.1f);
        }

        if (!mChargeConfigReady)
        {
            ConfigManager.Instance.ChargeConfigClass.Config();
            mChargeConfigReady = ConfigManager.Instance.ChargeConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.5f);
            YieldReturn(0.1f);
        }

        if (!mResReady)
        {
            mResReady = LoginSceneManager.GetInstance().ResLoaded();
            // Maps resource loading into the 0.5–1.0 range; for example, a loader progress of 0.4
            // shows 0.7.
            float p = 0.5f + 0.5f * IResManager.Instance.GetProgress();
            lw.SetProgress(p);
        }

        if (!mRankConfigReady)
        {
            ConfigManager.Instance.RankConfigClass.Config();
            mRankConfigReady = ConfigManager.Instance.RankConfigClass.LocalConfiged;
        }
        else
        {
            // The rank and random-name steps pause when ready but report no progress of their own.
            YieldReturn(0.1f);
        }

        if (!mRandomConfigReady)
        {
            RandomNameManager.getInstance().Config();
            mRandomConfigReady = RandomNameManager.getInstance().GetConfiged();
        }
        else
        {
            YieldReturn(0.1f);
        }
    }

    public override void Destroy()
    {
        base.Destroy();


        lw = null;
    }


}
