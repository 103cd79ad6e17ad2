/*
 * Keeps one lazily created controller for the partner detail popup. InitUi builds a
 * UIPartnerDetail from the parnterdetailui path only while GetUIInited is false, so repeated calls
 * build no second window.
 */
using UnityEngine;

/// <summary>The partner popup (UIPartnerDetail); the data is the partner's occ id.</summary>
public class PartnerDetailController : DetailController
{
    static PartnerDetailController _self = null;

    public static PartnerDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new PartnerDetailController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/detailui/parnterdetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIPartnerDetail());
    }
}
