using UnityEngine;

/// <summary>
/// The label fight's entry (the mind dungeon, missionlabel_conf), opened from the main city once it is unlocked and
/// on coming back from a label fight: its start button, or the settle screen's "again", starts the label fight.
/// </summary>
public class CarbonLabelController : IController
{
    // the label mission that the dungeon plays
    private const int LabelId = 1;
    static CarbonLabelController _self = null;

    public static CarbonLabelController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonLabelController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/labelentryui/labelentryui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UILabelEntry());
    }

    public void GetFightStart()
    {
        FightManager.GetInstance().SetLabelFightInfotmation(LabelId);
        SwitchLevel.LoadLevel(ConfigManager.Instance.MissionLabelConfigClass.GetData(LabelId).map);
    }
}

/// <summary>The label fight's entry: start the fight, or close.</summary>
public class UILabelEntry : UIBase
{
    public override void OnInit()
    {
        base.OnInit();
        UIEventListener.Get(transform.FindChild("content/start").gameObject).onClick = OnClickStart;
        UIEventListener.Get(transform.FindChild("content/close").gameObject).onClick = OnClickClose;
    }

    void OnClickStart(GameObject go)
    {
        CarbonLabelController.getInstance().GetFightStart();
    }

    void OnClickClose(GameObject go)
    {
        CarbonLabelController.getInstance().DestroyUI();
    }
}
