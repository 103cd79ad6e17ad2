using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The VIP window (UIVip): the page it opens at, its pages' sorting order, and the heroes of the levels just bought,
/// which the window shows one card at a time.
/// </summary>
public class VipController : IController
{
    private UIVip mUIVip;
    private int mSortOrder;
    // the page (level) to open at; 0: the player's level
    private int mVipPos;
    // opened from a fight's baby trial: the window ends the pause when it closes (set by the fight, not in the build)
    private bool mTryBaby;
    // hero ids still to show, first bought first
    private List<int> mListid = new List<int>();
    static VipController _self = null;

    /// <summary>
    /// One VipController for the whole game, made at the first call. Its fields, the list of ids
    /// too, outlive the window.
    /// </summary>
    public static VipController getInstance()
    {
        if (_self == null)
        {
            _self = new VipController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/vipui/vipui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIVip = new UIVip();
        base.InitUI(mUIVip);
    }

    public void SetSortOrder(int order)
    {
        mSortOrder = order;
    }

    public int GetSortOrder()
    {
        return mSortOrder;
    }

    public void SetVipPos(int pos)
    {
        mVipPos = pos;
    }

    public int GetVipPos()
    {
        return mVipPos;
    }

    public bool GetTryBaby()
    {
        return mTryBaby;
    }

    /// <summary>The live list of hero ids to show; the window reads its count.</summary>
    public List<int> GetListid()
    {
        // This is the same list object, not a copy, so AddListid and Getid change what the caller
        // holds.
        return mListid;
    }

    public void AddListid(int heroId)
    {
        mListid.Add(heroId);
    }

    /// <summary>Takes the next hero id to show off the list.</summary>
    public int Getid()
    {
        // An empty list throws ArgumentOutOfRangeException, so check GetListid().Count first.
        int heroId = mListid[0];
        mListid.RemoveAt(0);
        return heroId;
    }

    /// <summary>A reward flies from its icon on the open window, with its hint.</summary>
    public void ShowVipEffect(AsynTexture texture, string name)
    {
        // mUIVip is set only in InitUI. Before that, this throws NullReferenceException.
        mUIVip.ShowEffect(texture, name);
    }
}
