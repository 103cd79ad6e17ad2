using UnityEngine;

/// <summary>
/// 敌人AI: chases its target (the main hero) over the NavMeshAgent and attacks it in range with the npc's skill,
/// once per the skill's cd.
/// </summary>
public class EnemyAIAgent : FightAIAgent
{
	private RoleController mTarget;
	private float mInterval;

	public void SetTarget(RoleController target)
	{
		mTarget = target;
	}

	protected override void Start()
	{
		base.Start();
		mInterval = ConfigManager.Instance.SkillConfigClass.GetSkillData(mModel.skillId).cd;
	}

	void Update()
	{
		if (!CanAct()) {
			return;
		}
		IFightModel target = mTarget.GetFightModel();
		if (target == null || target.IsDie()) {
			mController.SetCommandNone();
			return;
		}
		mController.Engage(target , mAttackDistance , mModel.skillId , mInterval);
	}
}
