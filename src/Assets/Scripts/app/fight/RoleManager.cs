using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色管理: the fighters' controllers of the fight: the heroes and baby, the main hero, the enemies.
/// Controllers of an earlier fight are destroyed with their scene and dropped.
/// </summary>
public class RoleManager
{
	private static RoleManager _self = null;

	public static RoleManager Instance
	{
		get
		{
			if (_self == null) {
				_self = new RoleManager();
			}
			return _self;
		}
	}

	private List<RoleController> mMainRoles = new List<RoleController>();
	private List<RoleController> mEnemyRoles = new List<RoleController>();
	private RoleController mMainRole;

	public void AddMainRole(RoleController controller)
	{
		// Controllers destroyed with an earlier fight compare equal to null and are dropped here.
		mMainRoles.RemoveAll(r => r == null);
		mMainRoles.Add(controller);
	}

	public void SetMainRole(RoleController controller)
	{
		mMainRole = controller;
	}

	public void AddEnemyRole(RoleController controller)
	{
		mEnemyRoles.RemoveAll(r => r == null);
		mEnemyRoles.Add(controller);
	}

	public Vector3 GetMainRolePos()
	{
		// Needs SetMainRole to have been called first.
		return mMainRole.transform.position;
	}

	/// <summary>The fight is over: every enemy stops where it is.</summary>
	public void SetEnemyStop()
	{
		for (int i = 0; i < mEnemyRoles.Count; i++) {
			if (mEnemyRoles[i] != null) {
				mEnemyRoles[i].SetCommandPause();
			}
		}
	}

	/// <summary>The living enemy nearest to pos within distance, or null.</summary>
	public IFightModel GetNearestEnemy(Vector3 pos , float distance)
	{
		IFightModel nearest = null;
		for (int i = 0; i < mEnemyRoles.Count; i++) {
			if (mEnemyRoles[i] == null) {
				continue;
			}
			IFightModel enemy = mEnemyRoles[i].GetFightModel();
			if (enemy == null || enemy.IsDie()) {
				continue;
			}
			float d = (enemy.GetPosition() - pos).magnitude;
			// distance shrinks to each hit, so a later enemy must be as close or closer. On a tie
			// the later one in the list wins, and if nothing is within distance the result is
			// null.
			if (d <= distance) {
				nearest = enemy;
				distance = d;
			}
		}
		return nearest;
	}
}
