using UnityEngine;

/// <summary>
/// The stage chosen on the level map, or to play again from the settle screen, for the team formation and the fight:
/// chapter, section, type (0 normal, 1 elite) and, from the map, the stars it already has (0 for the next stage).
/// </summary>
public class CarbonMissionController
{
    private int mChapter;
    private int mSection;
    private int mType;
    private int mStar;
    static CarbonMissionController _self = null;

    public static CarbonMissionController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonMissionController();
        }
        return _self;
    }

    public void SetClickCarbonInfo(int chapter, int section, int type, int star = 0)
    {
        mChapter = chapter;
        mSection = section;
        mType = type;
        mStar = star;
    }

    public int GetChapter()
    {
        return mChapter;
    }

    public int GetSection()
    {
        return mSection;
    }

    public int GetCarbonType()
    {
        return mType;
    }
}
