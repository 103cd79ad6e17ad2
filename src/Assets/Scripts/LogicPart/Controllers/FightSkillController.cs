using UnityEngine;

/// <summary>
/// The skill's banner (UIFightSkill) shown when the HUD's skill button casts the main hero's skill: the fight stands
/// still while it shows (the banner counts fixed steps), then ReleaseSkill lets the fight go on and casts the skill.
/// While it is open a SettleLabelMono (a mono that calls a delegate every frame) calls its OnUpdate.
/// </summary>
public class FightSkillController : IController
{
    private int mSkillId;
    private string mModelPath;
    private SettleLabelMono mMono;
    static FightSkillController _self = null;

    public static FightSkillController getInstance()
    {
        if (_self == null)
        {
            _self = new FightSkillController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/fightskillui";
    }

    /// <summary>The skill to cast, and the portrait (modelicon) of the hero who casts it.</summary>
    public void SetSkill(int skillId, string modelPath)
    {
        mSkillId = skillId;
        mModelPath = modelPath;
    }

    public string GetSkillName()
    {
        return ConfigManager.Instance.SkillConfigClass.GetSkillData(mSkillId).name;
    }

    /// <summary>The skill is the player's occupation's own: its short line instead of the banner.</summary>
    public bool GetIsOcc()
    {
        int occ = ServiceManager.ServiceScene.GetMainRole().GetOcc();
        return ConfigManager.Instance.OccConfigClass.GetOccData(occ).skillId == mSkillId;
    }

    public string GetModelPath()
    {
        return mModelPath;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        Time.timeScale = 0;
        UIFightSkill ui = new UIFightSkill();
        base.InitUI(ui);
        mMono = new SettleLabelMono();
        mMono.ClassName = "FightSkillMono";
        mMono.SetDelegate(ui.OnUpdate);
        SceneScriptManager.Reg(mMono);
    }

    public void ReleaseSkill()
    {
        Time.timeScale = 1;
        CommandManager.GetInstance().Skill(mSkillId);
    }

    public override void DestroyUI()
    {
        SceneScriptManager.UnReg(mMono);
        mMono = null;
        base.DestroyUI();
    }
}
