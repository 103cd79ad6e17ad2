using UnityEngine;

/// <summary>
/// 指令管理: the player's commands to the main hero (the HUD's attack and skill buttons).
/// There is no joystick: a command turns the hero to the nearest enemy before the cast.
/// </summary>
public class CommandManager
{
	private static CommandManager _self = null;

	public static CommandManager GetInstance()
	{
		if (_self != null) return _self;
		_self = new CommandManager();
		return _self;
	}

	private RoleController mMainRoleController;

	public void SetRole(GameObject role)
	{
		mMainRoleController = role.GetComponent<RoleController>();
	}

	public void ResetCommand()
	{
		mMainRoleController.SetCommandNone();
	}

	public RoleController GetMainRoleController()
	{
		return mMainRoleController;
	}

	public void UnLoad()
	{
		mMainRoleController = null;
	}

	/// <summary>The normal attack: the occupation's skill.</summary>
	public void Attack()
	{
		int occ = ServiceManager.ServiceScene.GetMainRole().GetOcc();
		Skill(ConfigManager.Instance.OccConfigClass.GetOccData(occ).skillId);
	}

	public void Skill(int skillId)
	{
		if (IHelp.GetGamePause()) {
			return;
		}
		IFightModel hero = mMainRoleController.GetFightModel();
		if (hero.IsDie()) {
			return;
		}
		IFightModel enemy = RoleManager.Instance.GetNearestEnemy(hero.GetPosition() , float.MaxValue);
		if (enemy != null) {
			mMainRoleController.LookAt(enemy.GetPosition());
		}
		mMainRoleController.PlaySkill(skillId);
	}
}
