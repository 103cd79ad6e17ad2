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

    /// <summary>Starts the label fight, which spends one of the day's tries.</summary>
    public void GetFightStart()
    {
        RoleObject role = ServiceManager.ServiceScene.GetMainRole();
        // The try is counted before the level starts loading.
        role.SetLabCount(role.GetLabCount() + 1);
        FightManager.GetInstance().SetLabelFightInformation(LabelId);
        // Loads the map of the LabelId label mission.
        SwitchLevel.LoadLevel(ConfigManager.Instance.MissionLabelConfigClass.GetData(LabelId).map);
    }
}

/// <summary>The label fight's entry: start the fight (refused with a hint when the day's tries are spent), or close.</summary>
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
        // GetFightStart does not check the tries left; the check is made only here.
        if (ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount() <= 0)
        {
            MsgHintController.getInstance().ShopHint(TextItemManager.getInstance().GetText("guidelab_counthavenone"));
            return;
        }
        CarbonLabelController.getInstance().GetFightStart();
    }

    void OnClickClose(GameObject go)
    {
        CarbonLabelController.getInstance().DestroyUI();
    }
}
