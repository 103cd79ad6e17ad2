using UnityEngine;

/// <summary>Scene switches go through the Loading scene, where LoadingWatch loads what the next scene needs.</summary>
public static class SwitchLevel
{
    private static string mCurrent = string.Empty;
    private static string mNext = string.Empty;

    public static void LoadLevel(string sceneName)
    {
        mNext = sceneName;
        UIManager.CloseAll();
        SceneScriptManager.SetLoadingState(true);
        if (mCurrent == "Login")
        {
            LoginSceneManager.GetInstance().UnLoad();
        }
        else if (mCurrent == "Main")
        {
            MainSceneManager.GetInstance().UnLoad();
        }
        else if (mCurrent.Contains("Fight"))
        {
            FightManager.GetInstance().UnLoad();
        }
        Application.LoadLevel("Loading");
    }

    public static void SetCurrentSceneName(string sceneName)
    {
        mCurrent = sceneName;
    }

    public static string GetNextSceneName()
    {
        return mNext;
    }
}

/// <summary>
/// Runs in the Loading scene: drives the loader of the next scene, shows its progress on the loading bar
/// (UI Root/Camera/loading/bar) and loads the scene once the loader is complete.
/// </summary>
public class LoadingWatch : IMonoBase
{
    private string mNextScene;
    private ILoadingBase mLoader;
    private bool mLoaderInited;
    private float mProgress;

    public void SetNextLoadingSceneName(string sceneName)
    {
        mNextScene = sceneName;
        if (sceneName == "Login")
        {
            mLoader = new LoadingLogin();
        }
        else if (sceneName == "Main")
        {
            mLoader = new LoadingMain();
        }
        else if (sceneName.Contains("Fight"))
        {
            mLoader = new LoadingFight();
        }
    }

    public void SetProgress(float progress)
    {
        mProgress = progress;
        GameObject bar = GameObject.Find("UI Root/Camera/loading/bar");
        if (bar != null)
        {
            bar.GetComponent<UISlider>().value = progress;
        }
    }

    public override void Update()
    {
        base.Update();
        if (mLoader == null)
        {
            return;
        }
        if (!mLoaderInited)
        {
            mLoaderInited = true;
            mLoader.Init();
        }
        mLoader.OnUpdate();
        if (mLoader.LoadComplete)
        {
            mLoader.Destroy();
            mLoader = null;
            SceneScriptManager.SetLoadingState(true);
            Application.LoadLevel(mNextScene);
        }
    }
}
