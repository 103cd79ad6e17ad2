using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bag of the suit gift carousel: its goods (the gift's ChargeData items), one cell each cloned from the bag's
/// template "one" and named 0, 1, 2, each with an effect that shows while the bag is in the centre.
/// </summary>
public class SuitgiftBag
{
	public GameObject root;
	public int data; // the gift id
	private List<GiftsItem> mItems;

	public static SuitgiftBag CreateSuitgiftBag(int _data, GameObject _root)
	{
		SuitgiftBag bag = new SuitgiftBag();
		bag.root = _root;
		bag.data = _data;
		bag.Init();
		return bag;
	}

	void Init()
	{
		mItems = new List<GiftsItem>();
		GameObject one = root.transform.FindChild("one").gameObject;
		// The items are "type,id,num" entries separated by ';'. int.Parse throws on any entry that
		// is malformed or empty, including one left by a trailing ';'.
		string[] items = ConfigManager.Instance.ChargeConfigClass.GetChargeData(data).items.Split(';');
		for (int i = 0; i < items.Length; i++)
		{
			string[] oneGift = items[i].Split(',');
			CarbonReward reward = new CarbonReward { type = int.Parse(oneGift[0]), id = int.Parse(oneGift[1]), num = int.Parse(oneGift[2]) };
			DragItemData parameter = new DragItemData();
			// Cells sit 150 apart from x = -150: 0 → -150, 1 → 0, 2 → 150.
			parameter.position = new Vector3(-150f + i * 150f, 0, 0);
			parameter.parent = root.transform;
			parameter.root = one;
			parameter.index = i;
			mItems.Add(GiftsItem.CreatSendChargeGift(reward, parameter));
		}
	}

	public void ShowEffect()
	{
		SetEffect(true);
	}

	public void HideEffect()
	{
		SetEffect(false);
	}

	void SetEffect(bool show)
	{
		foreach (GiftsItem item in mItems)
		{
			// Every cell must have an "effect" child, or FindChild returns null and this throws.
			item.transform.FindChild("effect").gameObject.SetActive(show);
		}
	}

	public void OnDestroy()
	{
		foreach (GiftsItem item in mItems)
		{
			item.OnDestroy();
		}
		mItems.Clear();
		// After this the bag holds no items and no root.
		root = null;
	}
}
