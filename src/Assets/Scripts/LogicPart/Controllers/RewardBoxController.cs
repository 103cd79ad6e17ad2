using UnityEngine;

/// <summary>
/// A chapter's star reward box on the level map (UICarbon's RewardBox hands it its StarRewardState): the window lists
/// the rewards, takes them once the chapter has the stars, and raises "RewardBoxClose" with the box's state as it closes.
/// </summary>
public class RewardBoxController : DetailController
{
    static RewardBoxController _self = null;

    public static RewardBoxController getInstance()
    {
        if (_self == null)
        {
            _self = new RewardBoxController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/gamelevelui/rewardboxui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIRewardBox());
    }
}

/// <summary>The box's rewards in one line; get (shown once the stars are reached) takes them, close leaves them.</summary>
public class UIRewardBox : UIBase
{
    private StarRewardState mData;

    public override void OnInit()
    {
        base.OnInit();
        mData = (StarRewardState)RewardBoxController.getInstance().GetData();
        transform.FindChild("content/CC/rewards").GetComponent<UILabel>().text = GetRewardsText();
        GameObject get = transform.FindChild("content/CC/get").gameObject;
        get.SetActive(mData.state == RewardState.OnHand);
        UIEventListener.Get(get).onClick = OnClickGet;
        UIEventListener.Get(transform.FindChild("content/CC/close").gameObject).onClick = OnClickClose;
    }

    private string GetRewardsText()
    {
        string text = string.Empty;
        foreach (CarbonReward reward in mData.rewarddata.rewards)
        {
            text += GetRewardName(reward) + "*" + reward.num + " ";
        }
        return text;
    }

    //1 diamond, 2 coin, 3 item, 4 hero
    private static string GetRewardName(CarbonReward reward)
    {
        switch (reward.type)
        {
            case 1: return TextItemManager.getInstance().GetText("diamond");
            case 2: return TextItemManager.getInstance().GetText("gold");
            case 4: return ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id).name;
            default: return ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id).name;
        }
    }

    /// <summary>The rewards, once: granted, the box marked taken in the chapter's record (saved), a hint; then it closes.</summary>
    private void OnClickGet(GameObject go)
    {
        RoleObject role = ServiceManager.ServiceScene.GetMainRole();
        foreach (CarbonReward reward in mData.rewarddata.rewards)
        {
            if (reward.type == 1)
            {
                role.AddGold(reward.num);
            }
            else if (reward.type == 2)
            {
                role.AddCoin(reward.num);
            }
            else if (reward.type == 3)
            {
                ServiceManager.AddItem(reward.id, reward.num);
            }
            else if (reward.type == 4)
            {
                ServiceManager.AddNPC(reward.id);
            }
        }
        UserMission mission = role.GetUserMission(mData.type, mData.chapter);
        string[] flags = mission.award_geted.Split('_');
        flags[mData.index] = "1";
        mission.award_geted = string.Join("_", flags);
        ServiceManager.UpdateUserMission();
        string hint = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
        MsgHintController.getInstance().Hint(string.Format(hint, GetRewardsText()));
        // the same state the chapter keeps, so that the box shows taken after a tab switch too
        mData.state = RewardState.Geted;
        OnClickClose(go);
    }

    private void OnClickClose(GameObject go)
    {
        RewardBoxController.getInstance().DestroyUI();
        RewardBoxController.getInstance().DispatchEvent("RewardBoxClose", mData);
    }
}
