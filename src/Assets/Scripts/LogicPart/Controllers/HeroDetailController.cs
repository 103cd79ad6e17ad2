using UnityEngine;

/// <summary>The hero popup (UIHeroDetail): the type (HERODETAILTYPE) chooses its buttons; the data is the hero (NpcObject) or, for COMPOSE, its config id.</summary>
public class HeroDetailController : DetailController
{
    static HeroDetailController _self = null;

    public static HeroDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new HeroDetailController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/detailui/herodetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIHeroDetail());
    }
}
