using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main city's level plates (content/CC/content/Level1..3): plate i stands over the carousel's hero i, the
/// formation's hero i, and shows its level; a plate without a hero is hidden.
/// </summary>
public class MainCityMono : IMonoBase
{
    // a unit of the carousel spans so many pixels of the UI
    private const float PixelsPerUnit = 100f;

    private List<Transform> mLevels;
    private List<UILabel> mLevelLabels;
    private List<Transform> mHeros;
    private List<NpcObject> mNpcs;

    public void Init(List<Transform> levels, List<Transform> heros)
    {
        mLevels = levels;
        mHeros = heros;
        mNpcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        mLevelLabels = new List<UILabel>();
        for (int i = 0; i < levels.Count; i++)
        {
            mLevelLabels.Add(levels[i].FindChild("level").GetComponent<UILabel>());
        }
    }

    public override void Update()
    {
        base.Update();
        for (int i = 0; i < mLevels.Count; i++)
        {
            // Plate i is shown only while carousel hero i exists. mNpcs is read with the same i,
            // so the formation list needs at least as many entries as there are heroes.
            bool show = i < mHeros.Count;
            mLevels[i].gameObject.SetActive(show);
            if (!show)
            {
                continue;
            }
            mLevelLabels[i].text = mNpcs[i].level.ToString();
            Vector3 pos = mLevels[i].localPosition;
            // The hero's world x offset from its parent is turned into UI pixels. For example, 1.5
            // units right of the parent gives x = 150.
            pos.x = (mHeros[i].position.x - mHeros[i].parent.position.x) * PixelsPerUnit;
            mLevels[i].localPosition = pos;
        }
    }
}
