/*
 * Keeps one lazily created controller for the name dialog, marked as a popup by GetPop. InitUI
 * builds a UIRandomName only while GetUIInited is false, so repeated calls create no second
 * window.
 */
using UnityEngine;

/// <summary>The new player's name dialog (UIRandomName).</summary>
public class RandomNameController : IController
{
    static RandomNameController _self = null;

    public static RandomNameController getInstance()
    {
        if (_self == null)
        {
            _self = new RandomNameController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/randomnameui/randomnameui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIRandomName());
    }
}
