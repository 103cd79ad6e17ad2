using UnityEngine;

/// <summary>
/// The fight's AI over a fighter's RoleController: it acts only while the game runs, its commands are not
/// paused and the fighter lives; otherwise the fighter stands.
/// </summary>
public class FightAIAgent : MonoBehaviour
{
	protected float mAttackDistance;
	protected RoleController mController;
	protected IFightModel mModel;

	public void SetAttackDistance(float distance)
	{
		mAttackDistance = distance;
	}

	protected virtual void Start()
	{
		mController = GetComponent<RoleController>();
		mModel = mController.GetFightModel();
	}

	protected bool CanAct()
	{
		if (IHelp.GetGamePause() || mController.IsCommandPause() || mModel.IsDie()) {
			mController.SetCommandNone();
			return false;
		}
		return true;
	}
}
