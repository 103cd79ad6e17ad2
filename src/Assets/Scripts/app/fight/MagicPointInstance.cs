/*
 * Places magic points on random spawn points of the fight container. When a point's callback
 * reports the main role's id, the point is removed and one of three skills, chosen at random, is
 * played with that role. The points are kept in a list so OnDestroy can destroy any that are left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 标签模式的魔法点: 出现在一个出怪点上, 主角走到它上面时施放 5000001-5000003 中的一个技能, 魔法点消失
/// </summary>
public class MagicPointInstance : IMonoBase
{
	private string mPointPath = "force/effect/labeleffects/point";
	private int[] mSkills = new int[] { 5000001, 5000002, 5000003 };
	//出怪点 EnemyCreater_1..5
	private int mCreaterNum = 5;

	private List<GameObject> mPoints = new List<GameObject>();

	public void Init()
	{
		mPoints = new List<GameObject>();
	}

	public void CreatPoint()
	{
		GameObject point = GameObjectTool.Instantiate(IResManager.Instance.GetRes(mPointPath, ComTool.GetABNameByPath(mPointPath)));
		point.transform.parent = FightManager.GetInstance().GetContainer();
		// Random.Range with ints excludes its maximum, so the +1 lets EnemyCreater_5 be chosen.
		point.transform.localPosition = GameObjectTool.Find("FightContainer/EnemyCreater_" + Random.Range(1, mCreaterNum + 1)).transform.localPosition;
		point.GetComponent<SkillMessageReceiver>().SetCallBack(delegate(int id) { TriggerEnterCallBack(point, id); }, null);
		mPoints.Add(point);
	}

	private void TriggerEnterCallBack(GameObject point, int id)
	{
		IFightModel role = FightManager.GetInstance().GetMainRole();
		// Any other fighter entering the point is ignored, and the point stays.
		if (role.id != id)
			return;

		mPoints.Remove(point);
		GameObjectTool.Destroy(point);
		FightSkillManager.GetInstance().PlaySkill(mSkills[Random.Range(0, mSkills.Length)], role);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0; i < mPoints.Count; i++)
		{
			GameObjectTool.Destroy(mPoints[i]);
		}
		mPoints.Clear();
	}
}
