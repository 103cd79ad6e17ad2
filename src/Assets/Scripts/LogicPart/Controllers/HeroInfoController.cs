using UnityEngine;

/// <summary>The hero's info and upgrade window; its screen is not in this assembly, so its view opens as a plain window.</summary>
public class HeroInfoController : IController
{
    private NpcObject mData;
    private int mId;
    private int mNpcId;
    private int mTab;
    private int mGetInType;
    static HeroInfoController _self = null;

    public static HeroInfoController getInstance()
    {
        if (_self == null)
        {
            _self = new HeroInfoController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/heroinfoui/heroinfoui";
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
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIBase());
    }
}
