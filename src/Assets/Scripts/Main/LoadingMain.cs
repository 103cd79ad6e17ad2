/*
 * Starts preloading the main city's resources on Init, then polls MainSceneManager each frame
 * while showing the resource manager's progress on the LoadingWatch bar. The first frame after the
 * resources report ready, it fills the bar and sets LoadComplete.
 */
using UnityEngine;

/// <summary>The loading step before the main city: MainSceneManager preloads the city's resources.</summary>
public class LoadingMain : ILoadingBase
{
    bool mResReady = false;

    LoadingWatch lw;

    public LoadingMain()
    {
    }

    public override void Init()
    {
        base.Init();
        lw = SceneScriptManager.GetIMonoBase("LoadingWatch") as LoadingWatch;
        MainSceneManager.GetInstance().PreLoadRes();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Readiness is acted on one frame late, so the bar gets one last real progress update
        // before jumping to full.
        if (mResReady)
        {
            lw.SetProgress(1);
            LoadComplete = true;
            return;
        }
        mResReady = MainSceneManager.GetInstance().ResLoaded();
        lw.SetProgress(IResManager.Instance.GetProgress());
    }

    public override void Destroy()
    {
        base.Destroy();
        lw = null;
    }
}
