/*
 * Points an arrow on the screen's rim at one enemy while it is farther than mShowDistance from the
 * main hero on the ground plane, and hides it when nearer; each frame's Update returns false once
 * the target dies, after destroying the arrow.
 */
using UnityEngine;

/// <summary>
/// 屏幕外敌人的提示箭头: 目标离主角远到出了屏幕时, 箭头在屏幕边上指向它; 目标死亡后箭头消失
/// </summary>
public class EnemyHint
{
	//主角周围在屏幕里的距离
	private float mShowDistance = 8f;
	//箭头离屏幕中心的距离
	private float mHintRadius = 250f;

	private IFightModel mTarget;
	private GameObject mHintGo;
	private Vector3 mHintsEuler;

	//isBoss: 首领的箭头(hintboss)已由调用者选好
	public static EnemyHint CreatHint(int isBoss, IFightModel target, GameObject hintGo, Vector3 hintsEuler)
	{
		EnemyHint hint = new EnemyHint();
		hint.mTarget = target;
		hint.mHintGo = hintGo;
		hint.mHintsEuler = hintsEuler;
		return hint;
	}

	/// <returns>false once the target is dead and the hint gone</returns>
	public bool Update()
	{
		if (mTarget.IsDie())
		{
			Destroy();
			return false;
		}

		// The height gap is dropped so only the ground distance decides whether the arrow shows.
		Vector3 dir = mTarget.GetPosition() - FightManager.GetInstance().GetMainRole().GetPosition();
		dir.y = 0f;
		bool show = dir.magnitude > mShowDistance;
		if (show)
		{
			dir.Normalize();
			// Bearing from world +z turning toward +x, in degrees: dir (1,0,0) gives 90, so the
			// arrow's z angle becomes mHintsEuler.z - 90.
			float angle = (float)(System.Math.Atan2(dir.x, dir.z) * 180.0 / System.Math.PI);
			// World x maps to screen x and world z to screen y; dir (0,0,1) puts the arrow at (0,
			// 250).
			mHintGo.transform.localPosition = new Vector3(dir.x, dir.z, 0f) * mHintRadius;
			mHintGo.transform.localRotation = Quaternion.Euler(mHintsEuler.x, mHintsEuler.y, mHintsEuler.z - angle);
		}
		mHintGo.SetActive(show);
		return true;
	}

	public void Destroy()
	{
		GameObjectTool.Destroy(mHintGo);
	}
}
