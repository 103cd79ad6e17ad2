/*
 * Pause dialog for a fight. It binds its two buttons and may show an interstitial ad. Continue
 * resumes play; close resumes play and then reports the fight as lost.
 */
using UnityEngine;
using LitJson;

public class UIPause : UIBase
{

    private GameObject mClose = null;
    private GameObject mContinue = null;

    public override void OnInit()
    {
        base.OnInit();
        InitUI(); //控件初始化
    }

    //控件初始化
    private void InitUI()
    {
        mClose = this.transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = this.transform.FindChild("content/CC/btncontinue").gameObject;
        RigEventListener();
        //暂停中播放插屏广告
        if ( GameConfig.GetShowAds() == 1)
        {
            // The ad is requested only when the show-ads setting is exactly 1.
            DXIGame.ShowInterstitialAd();
        }
    }
    //添加事件监听
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mContinue).onClick = OnClickContinue;

    }
    //移除事件监听
    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
    }

    private void OnClickClose(GameObject go)
    {
        // Resuming first restores the time scale and the pause flag and closes this dialog, and
        // only then is the loss reported.
        OnClickContinue(null) ;
        FightManager.GetInstance().FightLose();
    }

    private void OnClickContinue(GameObject go)
    {
        Time.timeScale = 1;
        IHelp.SetGamePause(false);
        UIManager.CloseUI("force/ui/fightherosui/pauseui");
    }

    //销毁
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
    }
}
