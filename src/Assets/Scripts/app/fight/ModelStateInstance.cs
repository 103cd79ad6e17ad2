using System.Collections.Generic;

/// <summary>
/// 状态监视: watches the fighters each frame, runs their buffs, and reports each death once to
/// FightManager.RemoveFightModel (a boss's first: SetBossDie). A dead enemy is then destroyed; a hero or
/// baby that is relived can die again. While the fight is over (e.g. the relive offer) deaths wait.
/// </summary>
public class ModelStateInstance : IMonoBase
{
	private List<IFightModel> mModels;
	private List<IFightModel> mReported;

	public void Init()
	{
		mModels = new List<IFightModel>();
		mReported = new List<IFightModel>();
	}

	public void Add(IFightModel model)
	{
		if (!mModels.Contains(model)) {
			mModels.Add(model);
		}
	}

	public override void Update()
	{
		base.Update();
		foreach (IFightModel model in mModels.ToArray()) {
			if (model.mModel == null) {
				mModels.Remove(model);
				mReported.Remove(model);
				continue;
			}
			model.Update();
			if (!model.IsDie()) {
				mReported.Remove(model);
				continue;
			}
			if (mReported.Contains(model) || IHelp.GetFightOver()) {
				continue;
			}
			mReported.Add(model);
			if (model.boss == 1) {
				FightManager.GetInstance().SetBossDie(true);
			}
			FightManager.GetInstance().RemoveFightModel(model);
			if (model.camp == 1) {
				model.Destroy();
			}
		}
	}
}
