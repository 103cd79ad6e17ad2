using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: copies of a view kept for reuse (the damage numbers); the fight's unload destroys them.
/// </summary>
public class ObjectPool
{
	private static ObjectPool _self = null;

	public static ObjectPool Instance
	{
		get
		{
			if (_self == null) {
				_self = new ObjectPool();
			}
			return _self;
		}
	}

	private Dictionary<string , List<GameObject>> mFree = new Dictionary<string , List<GameObject>>();

	/// <summary>A free copy of the view at path, or a new one.</summary>
	public GameObject Spawn(string path)
	{
		List<GameObject> free;
		if (mFree.TryGetValue(path , out free)) {
			free.RemoveAll(go => go == null);
			if (free.Count > 0) {
				GameObject go = free[0];
				free.RemoveAt(0);
				go.SetActive(true);
				return go;
			}
		}
		return GameObjectTool.Instantiate(IResManager.Instance.GetRes(path , ComTool.GetABNameByPath(path)));
	}

	/// <summary>Hides the copy for the next Spawn; one its scene has destroyed is dropped.</summary>
	public void Recycle(string path , GameObject go)
	{
		if (go == null) {
			return;
		}
		go.SetActive(false);
		if (!mFree.ContainsKey(path)) {
			mFree.Add(path , new List<GameObject>());
		}
		mFree[path].Add(go);
	}

	public void Destroy()
	{
		foreach (List<GameObject> free in mFree.Values) {
			for (int i = 0; i < free.Count; i++) {
				GameObjectTool.Destroy(free[i]);
			}
		}
		mFree.Clear();
	}
}
