using UnityEngine;

/// <summary>
/// 战斗飘字: the numbers over a fighter that is hit or healed (force/ui/battlelabel/numlabel under the UI
/// camera), each shown for a second.
/// </summary>
public class BattleLabelManager
{
	private static BattleLabelManager _self = null;

	public static BattleLabelManager Instance
	{
		get
		{
			if (_self == null) {
				_self = new BattleLabelManager();
			}
			return _self;
		}
	}

	private const string labelpath = "force/ui/battlelabel/numlabel";
	private Transform mParent;

	public void Init()
	{
		mParent = IHelp.GetUICamera().transform;
	}

	/// <summary>A number (or "miss") at pos; a crit in yellow.</summary>
	public void Show(Vector3 pos , string text , bool crit)
	{
		GameObject go = ObjectPool.Instance.Spawn(labelpath);
		go.transform.parent = mParent;
		go.transform.position = pos;
		UILabel label = go.GetComponent<UILabel>();
		label.text = text;
		label.color = crit ? Color.yellow : Color.white;
		CSharpEnumerator.Instance.YieldReturn(1f , delegate
		{
			ObjectPool.Instance.Recycle(labelpath , go);
		});
	}
}
