using UnityEngine;

/// <summary>The hero's info and upgrade window; its screen is not in this assembly, so its view opens as a plain window.</summary>
public class HeroInfoController : BlankScreenController<HeroInfoController>
{
    private NpcObject mData;
    private int mId;
    private int mNpcId;
    private int mTab;
    private int mGetInType;

    public HeroInfoController() : base("force/ui/heroinfoui/heroinfoui")
    {
    }

    public void SetData(NpcObject data)
    {
        mData = data;
    }

    public void SetHerodata(int id, int npcId, int tab)
    {
        mId = id;
        mNpcId = npcId;
        mTab = tab;
    }

    public void SetGetInType(int type)
    {
        mGetInType = type;
    }

    public void InitUI()
    {
        OpenBlank();
    }
}
