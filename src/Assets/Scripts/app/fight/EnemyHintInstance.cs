/*
 * Keeps the live enemy hints, updates each one every frame and drops those whose target has died.
 */
using System.Collections.Generic;

/// <summary>
/// 每帧更新屏幕外敌人的提示箭头, 去掉目标已死亡的
/// </summary>
public class EnemyHintInstance : IMonoBase
{
	private List<EnemyHint> mHints = new List<EnemyHint>();

	public void Init()
	{
		mHints = new List<EnemyHint>();
	}

	public void Add(EnemyHint hint)
	{
		mHints.Add(hint);
	}

	public override void Update()
	{
		base.Update();
		// Walking backwards lets RemoveAt drop a hint without skipping the next one.
		for (int i = mHints.Count - 1; i >= 0; i--)
		{
			if (!mHints[i].Update())
			{
				mHints.RemoveAt(i);
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0; i < mHints.Count; i++)
		{
			mHints[i].Destroy();
		}
		mHints.Clear();
	}
}
