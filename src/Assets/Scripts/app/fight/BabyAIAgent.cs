using UnityEngine;

/// <summary>
/// 宝宝AI: follows its leader (the main hero) over the NavMeshAgent and attacks the nearest enemy within its
/// attack distance with the baby's skill, once per SetTimeForAttack seconds.
/// </summary>
public class BabyAIAgent : FightAIAgent
{
	// the AI tuning row (ai_conf), kept as given: FightManager passes (0,75,75,100,101,101,1,1)
	private int[] mAIData;
	private RoleController mLeader;
	private float mTimeForAttack;

	public void SetAIData(int a , int b , int c , int d , int e , int f , int g , int h)
	{
		mAIData = new int[] { a , b , c , d , e , f , g , h };
	}

	public void SetLeader(RoleController leader)
	{
		mLeader = leader;
	}

	public void SetTimeForAttack(float time)
	{
		mTimeForAttack = time;
	}

	void Update()
	{
		if (!CanAct()) {
			return;
		}
		IFightModel enemy = RoleManager.Instance.GetNearestEnemy(transform.position , mAttackDistance);
		if (enemy != null) {
			mController.Engage(enemy , mAttackDistance , mModel.skillId , mTimeForAttack);
			return;
		}
		// out of reach of its leader it walks back to him
		Vector3 leaderPos = mLeader.transform.position;
		if (mController.InReach(leaderPos , mAttackDistance)) {
			mController.SetCommandNone();
		} else {
			mController.MoveTo(leaderPos);
		}
	}
}
