using UnityEngine;

/// <summary>
/// The team formation screen; its type says where it opens from: 1 the main city (it only shows), 2 before a stage
/// (the level map, the settle screen's "again"), where its fight button starts the stage chosen in
/// CarbonMissionController.
/// </summary>
public class TeamFormationController : DetailController
{
    static TeamFormationController _self = null;

    public static TeamFormationController getInstance()
    {
        if (_self == null)
        {
            _self = new TeamFormationController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/teamformationui/teamformationui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UITeamFormation());
    }
}

/// <summary>Its top/close closes it; the fight button shows before a stage only.</summary>
public class UITeamFormation : UITop
{
    public override void OnInit()
    {
        base.OnInit();
        GameObject fight = transform.FindChild("content/fight").gameObject;
        fight.SetActive(TeamFormationController.getInstance().GetType() == 2);
        UIEventListener.Get(fight).onClick = OnClickFight;
    }

    /// <summary>The fight is set up for the stage, then its map (a Fight scene) loads through the Loading scene.</summary>
    private void OnClickFight(GameObject go)
    {
        CarbonMissionController mission = CarbonMissionController.getInstance();
        int type = mission.GetCarbonType();
        int chapter = mission.GetChapter();
        int section = mission.GetSection();
        SubMissionData data;
        if (type == 0)
        {
            data = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(chapter, section);
        }
        else
        {
            data = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(chapter, section);
        }
        FightManager.GetInstance().SetCarbon(type, chapter, section);
        SwitchLevel.LoadLevel(data.map);
    }
}
