/*
 * Builds one day cell of a sign-in panel and grants that day's rewards. CreateSignin binds the
 * cell to a day number and a root object. Init then fills five reward slots from sign config keys
 * of the form day-slot, dims slots already in the main role's sign list, and calls setSignData.
 * setSignData works out today's sign day from the first and last sign weekdays. If that day equals
 * this cell's day, it marks, grants and animates every unclaimed slot from 0 to the VIP level.
 * Clicking a slot opens a detail panel for its reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class signin : UIDragItem
{
    /// <summary>
    /// Day number this cell stands for; it forms the first half of every day-slot key.
    /// </summary>
    int data;
    /// <summary>
    /// Main role VIP level, used as the highest slot index claimed: VIP 2 claims slots 0, 1 and 2.
    /// </summary>
    int vip;
    Transform mVip;
    AsynTexture mIcon;
    UISprite mFrame;
    UISprite mFramebg;
    UILabel mNum;
    UILabel mDay;
    List<string> mSignList;
    /// <summary>
    /// signdata, itemdata and sign are scratch fields overwritten for each slot in the loops.
    /// </summary>
    SignData signdata;
    ItemsData itemdata;
    string sign;
    /// <summary>
    /// Sign day computed in setSignData and compared with data to decide whether this cell claims
    /// rewards.
    /// </summary>
    int mSignDay;
    /// <summary>
    /// mFirstWeek and mCurrWeek hold the role's weekday names; mfirstweek and mcurrweek hold their
    /// numbers, 1 for Monday to 7 for Sunday.
    /// </summary>
    string mFirstWeek;
    int mfirstweek;
    string mCurrWeek;
    int mcurrweek;
    string mTitle;
    public signin()
    {
    }

    /// <summary>
    /// Init runs inside the factory, so root, data and gameObject must be set before it; on return
    /// the cell is fully drawn and may already have granted rewards.
    /// </summary>
    public static signin CreateSignin(int _data, GameObject _root)
    {
        signin v = new signin();
        v.root = _root;
        v.data = _data;
        v.gameObject = _root.transform;
        v.Init();
        return v;
    }

    void Init()
    {
        mVip = gameObject.FindChild("content");
        mDay = gameObject.FindChild("content/day").GetComponent<UILabel>();
        mSignDay = 1;
        mSignList = new List<string>();
        mDay.text = "" + data;
        // Five slots per day; slot i's config key is day-i, so day 3 slot 1 reads "3-1".
        for (int i = 0; i < 5; i++)
        {
            sign = data + "-" + i;
            signdata = ConfigManager.Instance.SignConfigClass.GetSignData(sign);
            mIcon = gameObject.FindChild("content/" + i + "/on/icon").GetComponent<AsynTexture>();
            mFrame = gameObject.FindChild("content/" + i + "/on/kuang").GetComponent<UISprite>();
            mFramebg = gameObject.FindChild("content/" + i + "/on/kuangbg").GetComponent<UISprite>();
            // Gold and coin use fixed icon paths with a purple frame; hero and other items take
            // icon and frame quality from their own config rows.
            if (signdata.item == SignInConfig.GOLD_ID)
            {
                string icon = "force/icons/item/gold";
                mIcon.SetData(icon, Vector3.one);
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(EnumEquitColor.PURPLE);
            }
            else if (signdata.item == SignInConfig.COIN_ID)
            {
                string icon = "force/icons/item/coin";
                mIcon.SetData(icon, Vector3.one);
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(EnumEquitColor.PURPLE);
            }
            else if (signdata.item == SignInConfig.HERO_ID)
            {
                // The hero branch looks up Occ config by the sign item id itself.
                OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(signdata.item);
                mIcon.SetData(occdata.icon, Vector3.one);
                int quality = occdata.quality;
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
            }
            else
            {
                itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);
                mIcon.SetData(itemdata.icon, Vector3.one);
                int quality = itemdata.quality;
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
            }
            

            mNum = gameObject.FindChild("content/" + i + "/on/num").GetComponent<UILabel>();
            mNum.text = "" + signdata.num + "";
        }
        // Replaces the empty list made above with the role's record of claimed day-slot keys.
        mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();
        for (int i = 0; i < 5; i++)
        {
            // Claimed slots get their off overlay shown and the on layer at half alpha, the same
            // look used after a fresh claim.
            if (mSignList.Contains(data + "-" + i))
            {
                mVip.FindChild(i + "/off").gameObject.SetActive(true);
                mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
            }
        }
        // vip must be read before setSignData, which loops up to it.
        vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        setSignData();
        RisEventListener();
    }

    /// <summary>
    /// Computes mSignDay from weekdays and, when it matches this cell, claims the slots 0 to vip
    /// not yet in the sign list. Empty or null weekday strings count as 1; unrecognised names leave
    /// the stored number unchanged.
    /// </summary>
    private void setSignData()
    {
        
        mFirstWeek = ServiceManager.ServiceScene.GetMainRole().GetFirstSign();
        if (mFirstWeek == string.Empty || mFirstWeek == null)
        {
            mfirstweek = 1;
        }
        else
        {
            ChangeFirstWeek(mFirstWeek);
        }
        mCurrWeek = ServiceManager.ServiceScene.GetMainRole().GetLastSign();
        if (mCurrWeek == string.Empty || mCurrWeek == null)
        {
            mcurrweek = 1;
        }
        else
        {
            ChangeCurrWeek(mCurrWeek);
        }
        // Days since the first sign, counting that day as 1: first Wednesday (3) and current
        // Friday (5) give 5 - 3 + 1 = 3.
        mSignDay = mcurrweek - mfirstweek + 1;
        // When the current weekday number is below the first, the week has wrapped: first Friday
        // (5) and current Tuesday (2) give 2 - 5 + 1 + 7 = 5.
        if (mfirstweek > mcurrweek)
        {
            mSignDay = mSignDay + 7;
            mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();
            // Acts only in the cell whose day equals mSignDay; each unclaimed slot is dimmed and
            // recorded with MarkSign, then its reward is granted with a sign effect on the slot
            // icon.
            for (int i = 0; i <= vip; i++)
            {
                
                if (!mSignList.Contains(mSignDay + "-" + i) && mSignDay == data)
                {

                    mVip.FindChild(i + "/off").gameObject.SetActive(true);
                    mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
                    ServiceManager.ServiceScene.GetMainRole().MarkSign(mSignDay + "-" + i);
                    AsynTexture _mIcon = gameObject.FindChild("content/" + i + "/on/icon").GetComponent<AsynTexture>();
                    sign = mSignDay + "-" + i;
                    signdata = ConfigManager.Instance.SignConfigClass.GetSignData(sign);
                    // Gold and coin add the amount to the role, a hero adds an Occ by id, and
                    // anything else adds the item with its count.
                    if (signdata.item == SignInConfig.GOLD_ID)
                    {
                        ServiceManager.ServiceScene.GetMainRole().AddGold(signdata.num);
                        string rewardName = TextItemManager.getInstance().GetText("diamond");
                        SigninController.getInstance().ShowSignEffect(_mIcon, rewardName);
                    }
                    else if (signdata.item == SignInConfig.COIN_ID)
                    {
                        ServiceManager.ServiceScene.GetMainRole().AddCoin(signdata.num);
                        string rewardName = TextItemManager.getInstance().GetText("gold");
                        SigninController.getInstance().ShowSignEffect(_mIcon, rewardName);
                    }
                    else if (signdata.item == SignInConfig.HERO_ID)
                    {
                        OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(signdata.item);
                        ServiceManager.AddOcc(occdata.id);
                        SigninController.getInstance().ShowSignEffect(_mIcon, occdata.name);
                    }
                    else
                    {
                        itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);
                        SigninController.getInstance().ShowSignEffect(_mIcon, itemdata.name);
                        ServiceManager.AddItem(itemdata.id, signdata.num);
                    }
                    // Re-applies the claimed look to every slot up to vip after each grant.
                    lateritween();
                }
            }
        }
        else
        {

            // Same claim steps as above, without the week wrap.
            mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();
            for (int i = 0; i <= vip; i++)
            {
                
                if (!mSignList.Contains(mSignDay + "-" + i) && mSignDay == data)
                {
                    mVip.FindChild(i + "/off").gameObject.SetActive(true);
                    mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
                    ServiceManager.ServiceScene.GetMainRole().MarkSign(mSignDay + "-" + i);
                    sign = mSignDay + "-" + i;
                    AsynTexture _mIcon = gameObject.FindChild("content/" + i + "/on/icon").GetComponent<AsynTexture>();
                    signdata = ConfigManager.Instance.SignConfigClass.GetSignData(sign);
                    if (signdata.item == SignInConfig.GOLD_ID)
                    {
                        ServiceManager.ServiceScene.GetMainRole().AddGold(signdata.num);
                        string rewardName = TextItemManager.getInstance().GetText("diamond");
                        SigninController.getInstance().ShowSignEffect(_mIcon, rewardName);
                    }
                    else if (signdata.item == SignInConfig.COIN_ID)
                    {
                        ServiceManager.ServiceScene.GetMainRole().AddCoin(signdata.num);
                        string rewardName = TextItemManager.getInstance().GetText("gold");
                        SigninController.getInstance().ShowSignEffect(_mIcon, rewardName);
                    }
                    else if (signdata.item == SignInConfig.HERO_ID)
                    {
                        OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(signdata.item);
                        ServiceManager.AddOcc(occdata.id);
                        SigninController.getInstance().ShowSignEffect(_mIcon, occdata.name);
                    }
                    else
                    {
                        itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);
                        SigninController.getInstance().ShowSignEffect(_mIcon, itemdata.name);
                        ServiceManager.AddItem(itemdata.id, signdata.num); 
                    }
                    lateritween();
                }
            }
        }
    }
    /// <summary>
    /// Gives slots 0 to vip the claimed look, resetting each off overlay's scale to one; does
    /// nothing when the cell's transform is gone.
    /// </summary>
    private void lateritween()
    {
        if (gameObject == null)
        {
            
            return;
        }
        else
        {
            for (var i = 0; i <= vip; i++)
            {
                mVip.FindChild(i + "/off").gameObject.transform.localScale = Vector3.one;
                mVip.FindChild(i + "/off").gameObject.SetActive(true);
                mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
            }
        }
    }

    /// <summary>
    /// Each slot's diceng child opens that slot's reward detail; the five handlers differ only in
    /// the slot number.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(gameObject.FindChild("content/0/on/diceng").gameObject).onClick = OpenTitle0;
        UIEventListener.Get(gameObject.FindChild("content/1/on/diceng").gameObject).onClick = OpenTitle1;
        UIEventListener.Get(gameObject.FindChild("content/2/on/diceng").gameObject).onClick = OpenTitle2;
        UIEventListener.Get(gameObject.FindChild("content/3/on/diceng").gameObject).onClick = OpenTitle3;
        UIEventListener.Get(gameObject.FindChild("content/4/on/diceng").gameObject).onClick = OpenTitle4;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(gameObject.FindChild("0/deceng").gameObject).onClick = null;
        UIEventListener.Get(gameObject.FindChild("1/deceng").gameObject).onClick = null;
        UIEventListener.Get(gameObject.FindChild("2/deceng").gameObject).onClick = null;
        UIEventListener.Get(gameObject.FindChild("3/deceng").gameObject).onClick = null;
        UIEventListener.Get(gameObject.FindChild("4/deceng").gameObject).onClick = null;
    }

    /// <summary>
    /// Stores the day-slot key, here day-0, for Title to look up.
    /// </summary>
    void OpenTitle0(GameObject go)
    {
        mTitle = data + "-" + 0;
        Title();
    }
    void OpenTitle1(GameObject go)
    {

        mTitle = data + "-" + 1;
        Title();
    }
    void OpenTitle2(GameObject go)
    {

        mTitle = data + "-" + 2;
        Title();
    }
    void OpenTitle3(GameObject go)
    {

        mTitle = data + "-" + 3;
        Title();
    }
    void OpenTitle4(GameObject go)
    {

        mTitle = data + "-" + 4;
        Title();
    }

    /// <summary>
    /// Routes by reward type. Gold and coin open the prop detail with the amount, and a hero opens
    /// it with the item id. Other items open the equipment detail when their type is 2 and the prop
    /// detail otherwise, both with the item id.
    /// </summary>
    private void Title()
    {
        SignData signdata = ConfigManager.Instance.SignConfigClass.GetSignData(mTitle);
        if (signdata.item == SignInConfig.GOLD_ID)//钻石
        {
            PropDetailController.getInstance().SetType(EnumPropState.COIN);
            PropDetailController.getInstance().SetData(signdata.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (signdata.item == SignInConfig.COIN_ID)//金币
        {
            PropDetailController.getInstance().SetType(EnumPropState.GOLD);
            PropDetailController.getInstance().SetData(signdata.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (signdata.item == SignInConfig.HERO_ID)
        {
            PropDetailController.getInstance().SetType(EnumPropState.RES);
            PropDetailController.getInstance().SetData(signdata.item);
            PropDetailController.getInstance().InitUi();
        }
        else {
            ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);

            if (itemdata.type == 2) //装备
            {
                EquitmentDetailController.getInstance().SetType(EnumEquipState.NOROLEBAG);
                EquitmentDetailController.getInstance().SetData(itemdata.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else //道具
            {
                PropDetailController.getInstance().SetType(EnumPropState.NORESOURCE);
                PropDetailController.getInstance().SetData(itemdata.id);
                PropDetailController.getInstance().InitUi();
            }

        }
    }
    /// <summary>
    /// Maps an English weekday name to 1 (Monday) through 7 (Sunday); any other string leaves
    /// mcurrweek as it was.
    /// </summary>
    void ChangeCurrWeek(string flag)
    {
        switch (flag)
        {
            case "Monday": mcurrweek = 1;break;
            case "Tuesday": mcurrweek = 2;break;
            case "Wednesday": mcurrweek = 3;break;
            case "Thursday": mcurrweek = 4;break;
            case "Friday": mcurrweek = 5;break;
            case "Saturday": mcurrweek = 6;break;
            case "Sunday": mcurrweek = 7;break;
        }
    }
    /// <summary>
    /// Same mapping as ChangeCurrWeek, written to mfirstweek.
    /// </summary>
    void ChangeFirstWeek(string flag)
    {
        switch (flag)
        {
            case "Monday": mfirstweek = 1; break;
            case "Tuesday": mfirstweek = 2; break;
            case "Wednesday": mfirstweek = 3; break;
            case "Thursday": mfirstweek = 4; break;
            case "Friday": mfirstweek = 5; break;
            case "Saturday": mfirstweek = 6; break;
            case "Sunday": mfirstweek = 7; break;
        }
    }
}
