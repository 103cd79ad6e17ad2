using UnityEngine;

/// <summary>
/// 角色控制: the component on every fighter's view (heroes, baby, enemies): its id, its commands
/// (walk, stand, pause), its casts through FightSkillManager and the win pose.
/// </summary>
public class RoleController : MonoBehaviour
{
	private int mId;
	private bool mPause;
	private float mLastCastTime = float.NegativeInfinity;

	public void SetId(int id)
	{
		mId = id;
	}

	public int GetId()
	{
		return mId;
	}

	public IFightModel GetFightModel()
	{
		return FightManager.GetInstance().GetModelById(mId);
	}

	/// <summary>The glow of a quality-5 weapon (the view's "wuqi" node).</summary>
	public void ShowWuqiEffect(bool show)
	{
		transform.FindChild("wuqi").gameObject.SetActive(show);
	}

	/// <summary>The hit of this fighter's current attack: a hit type 1 knocks the target back 1 m.</summary>
	public AttackFlyData GetCurrentAttackFlyData(int hitType)
	{
		AttackFlyData data = new AttackFlyData();
		data.hitType = hitType;
		data.distance = hitType == 1 ? 1f : 0f;
		return data;
	}

	/// <summary>Drops the current command: the fighter stands.</summary>
	public void SetCommandNone()
	{
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		agent.destination = transform.position;
	}

	public void SetCommandPause()
	{
		mPause = true;
		SetCommandNone();
	}

	public void SetCommandResume()
	{
		mPause = false;
	}

	public bool IsCommandPause()
	{
		return mPause;
	}

	public void MoveTo(Vector3 pos)
	{
		GetComponent<NavMeshAgent>().SetDestination(pos);
	}

	public void LookAt(Vector3 pos)
	{
		Vector3 dir = pos - transform.position;
		dir.y = 0;
		if (dir != Vector3.zero) {
			transform.forward = dir;
		}
	}

	public void PlaySkill(int skillId)
	{
		mLastCastTime = Time.time;
		FightSkillManager.GetInstance().PlaySkill(skillId , GetFightModel());
	}

	public bool InReach(Vector3 pos , float distance)
	{
		Vector3 gap = pos - transform.position;
		gap.y = 0;
		return gap.magnitude <= distance;
	}

	/// <summary>
	/// The AI's attack: out of range it walks to the target; in range it stands, faces it and casts the skill
	/// once interval seconds have passed since its last cast.
	/// </summary>
	public void Engage(IFightModel target , float distance , int skillId , float interval)
	{
		if (!InReach(target.GetPosition() , distance)) {
			MoveTo(target.GetPosition());
			return;
		}
		SetCommandNone();
		if (Time.time - mLastCastTime >= interval) {
			LookAt(target.GetPosition());
			PlaySkill(skillId);
		}
	}

	/// <summary>The win pose (the "win" effect on the hero), then the callback.</summary>
	public void PlayWinAction(VoidDelegate callBack)
	{
		SetCommandNone();
		FightSkillManager.GetInstance().PlayEffect(transform.position , FightManager.GetInstance().GetContainer() , "force/effect/win");
		CSharpEnumerator.Instance.YieldReturn(2f , callBack);
	}
}
