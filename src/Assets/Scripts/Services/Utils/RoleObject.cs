/*
 * Holds the player's whole state in memory: money, sign-in, gift purchases, daily counters,
 * heroes, items, missions, tasks and guide records. Setters change the field, then pass a
 * ServiceManager writer to Save and an event name to Dispatch, and both wait on mReady. This lets
 * the loader call the same setters without writing or announcing anything. Lists are handed out
 * live, so callers that change them change the role directly. Several Add and Set methods leave
 * saving to their caller. Hero attack and hp come from config scaled by level plus worn equipment,
 * and power sums them over the formation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player. ServiceManager fills it from the save, or makes a new player, then calls SetReady; from then on a change
/// is saved through the ServiceManager method the save holds for it, and the screens hear of it through
/// IClientEventManager (Event_MainPropertyChange, Event_VipChange, Event_OccChange, Event_PowerChange).
/// </summary>
public class RoleObject
{
    /// <summary>Label fights a day.</summary>
    private const int LabMaxCount = 3;

    /// <summary>
    /// The key of this player's row in UserInfoTable.
    /// </summary>
    public string userid = string.Empty;
    public int id;
    /// <summary>The player's level: the highest level of its heroes.</summary>
    public int level;
    public string name = string.Empty;

    /// <summary>
    /// Stays false until SetReady. Save and Dispatch do nothing until then, and nothing sets it
    /// back to false.
    /// </summary>
    private bool mReady = false;
    private int mOcc;
    private int mCoin;
    private int mGold;
    private int mVip;
    private int mCombo;
    private int mContinueSign;
    private int mBabyNum;
    private int mHeroAwardLevel;
    private int mEquipAwardLevel;
    private int mLabPoint;
    private int mLabCount;
    private int mPassNum;
    private int mPassTime;
    private int mLotteryCount;
    private int mGoldLotteryLeftCount;
    private int mGoldLotteryRightCount;
    private int mDiaLotteryLeftCount;
    private int mDiaLotteryRightCount;
    /// <summary>
    /// Starts at 1. SetHeroMaxLevel changes it together with level.
    /// </summary>
    private int mHeroMaxLevel = 1;
    private string mFirstSign = string.Empty;
    private string mLastSign = string.Empty;
    private string mLastLogin = string.Empty;
    private string mLastTime = string.Empty;
    /// <summary>
    /// These lists can be replaced whole by the Set...Data methods, which do not save.
    /// </summary>
    private List<int> mOccs = new List<int>();
    private List<string> mSigns = new List<string>();
    private List<string> mAstrictshops = new List<string>();
    private List<NpcObject> mNpcs = new List<NpcObject>();
    private List<ItemObject> mItems = new List<ItemObject>();
    private List<UserMission> mMissions = new List<UserMission>();
    private List<UserTaskInfo> mTasks = new List<UserTaskInfo>();
    private List<UserGuidesInfo> mGuides = new List<UserGuidesInfo>();

    public void SetReady()
    {
        mReady = true;
    }

    /// <summary>While ServiceManager fills the role from the save nothing is written back or announced.</summary>
    private void Save(System.Action save)
    {
        // The writer takes no arguments; only the call is held back until the role is ready.
        if (mReady)
        {
            save();
        }
    }

    private void Dispatch(string type)
    {
        if (mReady)
        {
            // The event carries no data, so listeners read the new values back from the role.
            IClientEventManager.ClientDispatcher.DispatchEvent(type, null);
        }
    }

    #region money, name, vip, occupations
    public int GetCoin()
    {
        return mCoin;
    }

    /// <summary>Gold coins; a negative amount spends them.</summary>
    public void AddCoin(int coin)
    {
        // The amount is added as given, with no bound check here. Callers must check the balance
        // before spending.
        mCoin += coin;
        Save(ServiceManager.UpdateUserCoin);
        Dispatch("Event_MainPropertyChange");
    }

    public int GetGold()
    {
        return mGold;
    }

    /// <summary>Diamonds; a negative amount spends them.</summary>
    public void AddGold(int gold)
    {
        mGold += gold;
        Save(ServiceManager.UpdateUserGold);
        Dispatch("Event_MainPropertyChange");
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
        // Saved but not announced: there is no event for a name change.
        Save(ServiceManager.UpdateUserName);
    }

    public int GetVip()
    {
        return mVip;
    }

    public void SetVip(int vip)
    {
        mVip = vip;
        Save(ServiceManager.UpdateUserVip);
        Dispatch("Event_VipChange");
    }

    public int GetOcc()
    {
        return mOcc;
    }

    public void SetOcc(int occ)
    {
        mOcc = occ;
        Save(ServiceManager.UpdateUserOcc);
        // Sets the current occupation only. The owned list changes through AddOcc.
        Dispatch("Event_OccChange");
    }

    /// <summary>An owned occupation (ServiceManager.AddOcc saves the list).</summary>
    public void AddOcc(int occ)
    {
        // A duplicate is ignored. Nothing is saved or announced here.
        if (!mOccs.Contains(occ))
        {
            mOccs.Add(occ);
        }
    }

    public List<int> GetOccs()
    {
        return mOccs;
    }

    public bool HasOcc(int occ)
    {
        return mOccs.Contains(occ);
    }

    public string GetOccStr()
    {
        string str = string.Empty;
        for (int i = 0; i < mOccs.Count; i++)
        {
            // Leaves a trailing comma: {1,3} gives "1,3,".
            str += mOccs[i] + ",";
        }
        return str;
    }
    #endregion

    #region sign-in
    /// <summary>The rewards taken, "day-vipLevel", in the order they were taken.</summary>
    public List<string> GetSign()
    {
        return mSigns;
    }

    public string GetSignStr()
    {
        // No trailing comma here, unlike GetOccStr: {"1-0","2-0"} gives "1-0,2-0".
        return string.Join(",", mSigns.ToArray());
    }

    public void SetSignData(List<string> signs)
    {
        mSigns = signs;
    }

    public void MarkSign(string sign)
    {
        // Appended without a duplicate check.
        mSigns.Add(sign);
        Save(ServiceManager.UpdateUserSign);
    }

    public string GetFirstSign()
    {
        return mFirstSign;
    }

    public void SetFirstSign(string day)
    {
        mFirstSign = day;
        // All four sign-in setters save through the same UpdateUserSign writer.
        Save(ServiceManager.UpdateUserSign);
    }

    public string GetLastSign()
    {
        return mLastSign;
    }

    public void SetLastSign(string day)
    {
        mLastSign = day;
        Save(ServiceManager.UpdateUserSign);
    }

    public int GetContinueSign()
    {
        return mContinueSign;
    }

    public void SetContinueSign(int days)
    {
        mContinueSign = days;
        Save(ServiceManager.UpdateUserSign);
    }
    #endregion

    #region gifts bought
    /// <summary>The gift ids bought, one entry a purchase.</summary>
    public List<string> GetAstrictshops()
    {
        return mAstrictshops;
    }

    public string GetAstrictshop()
    {
        return string.Join(",", mAstrictshops.ToArray());
    }

    public void SetAstrictshopsData(List<string> shops)
    {
        mAstrictshops = shops;
    }

    public void SetAstrictshop(string shopId)
    {
        // One entry per purchase, so buying again adds a repeat.
        mAstrictshops.Add(shopId);
        Save(ServiceManager.UpdateAstrictshop);
    }

    /// <summary>True while the gift has been bought fewer than count times.</summary>
    public bool CheckGiftShopOverCount(string shopId, int count)
    {
        // For example, if "12" was bought twice and count is 3, then 2 < 3 gives true.
        return mAstrictshops.FindAll(s => s == shopId).Count < count;
    }

    /// <summary>True while a suit gift bag is left to buy.</summary>
    public bool CheckSuitLimit()
    {
        List<int> suits = ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId();
        // Ids are compared as strings. The result is true when any suit id is missing from the
        // purchases, and false when config lists no suits.
        return suits.Exists(suit => !mAstrictshops.Contains(suit.ToString()));
    }

    /// <summary>The novice pack is the suit gift bag: the main city's novice pack button opens it.</summary>
    public bool CheckNoviceGift()
    {
        return CheckSuitLimit();
    }

    /// <summary>What the gifts bought cost.</summary>
    public float GetUserCash()
    {
        float cash = 0;
        for (int i = 0; i < mAstrictshops.Count; i++)
        {
            // Each entry must parse as an int. Ids with no charge data add nothing; two purchases
            // of a gift whose sale is 6 give 12.
            ChargeData data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(int.Parse(mAstrictshops[i]));
            if (data != null)
            {
                cash += data.sale;
            }
        }
        return cash;
    }

    /// <summary>The highest cash reward taken (the notice's 50, 100, 150).</summary>
    public int GetUserCashIndex()
    {
        // Kept in PlayerPrefs rather than the local database, under the "usercashindex" key; it
        // defaults to 0.
        return int.Parse(PlayerPrefs.GetString("usercashindex", "0"));
    }

    public void SetUserCashIndex(int cash)
    {
        PlayerPrefs.SetString("usercashindex", cash.ToString());
    }
    #endregion

    #region daily counts
    public string GetLastLogin()
    {
        return mLastLogin;
    }

    public void SetLastLogin(string day)
    {
        // Not saved here, like SetBabyNum, SetPassNum and SetPassTime. These set values loaded
        // from the save.
        mLastLogin = day;
    }

    public int GetBabyNum()
    {
        return mBabyNum;
    }

    public void SetBabyNum(int num)
    {
        mBabyNum = num;
    }

    public void DelBabyNum()
    {
        // No floor is enforced, so callers check GetBabyNum first.
        mBabyNum--;
        Save(ServiceManager.UpdateUserBabyNum);
    }

    public int GetLabCount()
    {
        return mLabCount;
    }

    public void SetLabCount(int count)
    {
        mLabCount = count;
        Save(ServiceManager.UpdateUserLabCount);
    }

    public int GetLabLeftCount()
    {
        // For example, a count of 1 leaves 2. A count above 3 gives a negative number.
        return LabMaxCount - mLabCount;
    }

    public int GetLabPoint()
    {
        return mLabPoint;
    }

    public void AddLabPoint(int point)
    {
        mLabPoint += point;
        Save(ServiceManager.UpdateUserLabPoint);
    }

    public int GetPassNum()
    {
        return mPassNum;
    }

    public void SetPassNum(int round)
    {
        mPassNum = round;
    }

    public int GetPassTime()
    {
        return mPassTime;
    }

    public void SetPassTime(int time)
    {
        mPassTime = time;
    }

    /// <summary>Keeps the best label fight: more rounds, or as many in less time.</summary>
    public void SetLabRank(int round, int time)
    {
        // Starting from the best of 5 rounds in 120 s: 5 rounds in 100 s replaces it, 5 rounds in
        // 120 s does not, and 4 rounds never does.
        if (round < mPassNum || (round == mPassNum && time >= mPassTime))
        {
            return;
        }
        mPassNum = round;
        mPassTime = time;
        // Rounds and time are written by two separate writers.
        Save(ServiceManager.UpdateUserPassnum);
        Save(ServiceManager.UpdateUserPasstime);
    }

    public int GetCombo()
    {
        return mCombo;
    }

    public void SetCombo(int combo)
    {
        mCombo = combo;
        Save(ServiceManager.UpdateUserCombo);
    }

    public int GetHeroAwardLevel()
    {
        return mHeroAwardLevel;
    }

    public void SetHeroAwardLevel(int awardLevel)
    {
        mHeroAwardLevel = awardLevel;
        Save(ServiceManager.UpdateUserHeroAwardLevel);
    }

    public int GetEquipAwardLevel()
    {
        return mEquipAwardLevel;
    }

    public void SetEquipAwardLevel(int awardLevel)
    {
        mEquipAwardLevel = awardLevel;
        Save(ServiceManager.UpdateUserEquipAwardLevel);
    }

    public int GetLotteryCount()
    {
        return mLotteryCount;
    }

    public void SetLotteryCount(int count)
    {
        mLotteryCount = count;
        Save(ServiceManager.UpdateUserLotteryCount);
    }

    public string GetLastTime()
    {
        return mLastTime;
    }

    public void SetLastTime(string day)
    {
        mLastTime = day;
        Save(ServiceManager.UpdateUserLastTime);
    }

    public int GetGoldLotteryLeftCount()
    {
        return mGoldLotteryLeftCount;
    }

    public void SetGoldLotteryLeftCount(int count)
    {
        mGoldLotteryLeftCount = count;
        Save(ServiceManager.UpdateUserGoldLotteryLeftCount);
    }

    public int GetGoldLotteryRightCount()
    {
        return mGoldLotteryRightCount;
    }

    public void SetGoldLotteryRightCount(int count)
    {
        mGoldLotteryRightCount = count;
        Save(ServiceManager.UpdateUserGoldLotteryRightCount);
    }

    public int GetDiaLotteryLeftCount()
    {
        return mDiaLotteryLeftCount;
    }

    public void SetDiaLotteryLeftCount(int count)
    {
        mDiaLotteryLeftCount = count;
        Save(ServiceManager.UpdateUserDiaLotteryLeftCount);
    }

    public int GetDiaLotteryRightCount()
    {
        return mDiaLotteryRightCount;
    }

    public void SetDiaLotteryRightCount(int count)
    {
        mDiaLotteryRightCount = count;
        Save(ServiceManager.UpdateUserDiaLotteryRightCount);
    }

    /// <summary>On a new day the lottery counts of the day start again from 0.</summary>
    public void InDayToAstLotteryCount()
    {
        System.DateTime dt = System.DateTime.Now;
        // Month and day have no leading zero, and the stored mLastTime is compared in this same
        // form.
        string today = dt.Year + "-" + dt.Month + "-" + dt.Day;
        if (mLastTime == today)
        {
            return;
        }
        // Each setter saves on its own, so a new day makes five writes.
        SetLastTime(today);
        SetGoldLotteryLeftCount(0);
        SetGoldLotteryRightCount(0);
        SetDiaLotteryLeftCount(0);
        SetDiaLotteryRightCount(0);
    }
    #endregion

    #region heroes
    public List<NpcObject> GetNpcs()
    {
        return mNpcs;
    }

    public void SetNpcs(List<NpcObject> npcs)
    {
        mNpcs = npcs;
    }

    /// <summary>A new hero (its caller saves it).</summary>
    public void AddNpcs(NpcObject npc)
    {
        mNpcs.Add(npc);
    }

    /// <summary>The owned hero of this config id, or null.</summary>
    public NpcObject GetNpc(int npcId)
    {
        // The first match only.
        return mNpcs.Find(n => n.npcId == npcId);
    }

    /// <summary>The formation's leader, or null.</summary>
    public NpcObject GetMainHeroNpc()
    {
        // The leader is the non-baby hero whose isFormation is 1.
        return mNpcs.Find(n => n.isBaby == 0 && n.isFormation == 1);
    }

    /// <summary>The formation's heroes, the leader first (a new list).</summary>
    public List<NpcObject> GetFormationNpc()
    {
        List<NpcObject> npcs = mNpcs.FindAll(n => n.isBaby == 0 && n.isFormation != 0);
        // Sorted ascending by slot, so slots 3, 1, 2 come back as 1, 2, 3.
        npcs.Sort((a, b) => a.isFormation - b.isFormation);
        return npcs;
    }

    public List<NpcObject> GetUnFormationNpc()
    {
        return mNpcs.FindAll(n => n.isBaby == 0 && n.isFormation == 0);
    }

    public NpcObject GetFormationBabyNpc()
    {
        return mNpcs.Find(n => n.isBaby == 1 && n.isFormation != 0);
    }

    public void SetHeroFormationOff(NpcObject npc)
    {
        npc.isFormation = 0;
        // Writes straight through ServiceManager rather than through Save, so the write is not
        // held back before SetReady. The event still is.
        ServiceManager.UpdateNpcInfo(npc);
        Dispatch("Event_PowerChange");
    }

    public int GetHeroMaxLevel()
    {
        return mHeroMaxLevel;
    }

    public void SetHeroMaxLevel(int maxLevel)
    {
        mHeroMaxLevel = maxLevel;
        // The player's level follows the highest hero level.
        level = maxLevel;
        Save(ServiceManager.UpdateUserLevel);
    }

    /// <summary>The config's attack, a tenth more for each level above 1, and the attack of what the hero wears.</summary>
    public int GetHeroAttack(NpcObject npc)
    {
        return GetHeroProp(npc, 1, ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId).attack);
    }

    public int GetHeroHp(NpcObject npc)
    {
        return GetHeroProp(npc, 2, ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId).hp);
    }

    private int GetHeroProp(NpcObject npc, int propType, int baseValue)
    {
        // Integer arithmetic with base 100: level 1 gives 100 and level 3 gives 120. Base 15 at
        // level 2 gives 15*11/10 = 16, truncated.
        int value = baseValue * (9 + npc.level) / 10;
        // Worn items are matched by the hero's row id (NpcObject.id), not its config npcId.
        List<ItemObject> equips = mItems.FindAll(i => i.equipheroid == npc.id);
        for (int i = 0; i < equips.Count; i++)
        {
            EquitmentData data = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(equips[i].itemid);
            // An item with no equipment data in config adds nothing.
            if (data == null)
            {
                continue;
            }
            for (int j = 0; j < data.baseprops.Count; j++)
            {
                // The propType passed in selects the stat: 1 for attack, 2 for hp.
                if (data.baseprops[j].PropType == propType)
                {
                    value += data.baseprops[j].PropValue;
                }
            }
        }
        return value;
    }

    /// <summary>The formation's power: attack * 10 + hp of each hero.</summary>
    public int GetUserPower()
    {
        int power = 0;
        // Babies are not in the formation list, so they add nothing. An empty formation gives
        // power 0.
        List<NpcObject> npcs = GetFormationNpc();
        for (int i = 0; i < npcs.Count; i++)
        {
            power += LHelp.GetHeroPower(GetHeroAttack(npcs[i]), GetHeroHp(npcs[i]));
        }
        return power;
    }

    /// <summary>Whether the hero (NpcObject.id) wears equipment of quality 5.</summary>
    public bool HasQuality5Weapon(int npcId)
    {
        // Looks at type 2 items only, the equipment type, worn by the hero with this row id.
        return mItems.Exists(i => i.equipheroid == npcId && ConfigManager.Instance.ItemsConfigClass.GetItemData(i.itemid).type == 2
            && ConfigManager.Instance.ItemsConfigClass.GetItemData(i.itemid).quality == 5);
    }

    public string GetIconPath()
    {
        // Needs a formation leader to exist; GetMainHeroNpc returns null otherwise.
        return ConfigManager.Instance.HeroConfigClass.GetHeroData(GetMainHeroNpc().npcId).icon;
    }
    #endregion

    #region items
    public List<ItemObject> GetItems()
    {
        return mItems;
    }

    public void SetItems(List<ItemObject> items)
    {
        mItems = items;
    }

    /// <summary>A new stack (its caller saves it).</summary>
    public void AddItem(ItemObject item)
    {
        mItems.Add(item);
    }

    /// <summary>More of the stack that HasItem finds (its caller saves it).</summary>
    public void AddItem(int itemid, int num)
    {
        // Needs an existing stack of this id.
        HasItem(itemid).itemnum += num;
    }

    public void DelItem(int itemid, int num)
    {
        ItemObject item = HasItem(itemid);
        // A stack at or below zero is removed from the list and its row deleted. Otherwise the new
        // count is saved.
        item.itemnum -= num;
        if (item.itemnum > 0)
        {
            Save(() => ServiceManager.UpdateItemInfo(item));
        }
        else
        {
            mItems.Remove(item);
            Save(() => ServiceManager.DeleteItemInfo(item.id));
        }
    }

    /// <summary>The first stack of this config id, or null.</summary>
    public ItemObject HasItem(int itemid)
    {
        return mItems.Find(i => i.itemid == itemid);
    }

    public ItemObject GetItem(int itemid)
    {
        return HasItem(itemid);
    }

    public int GetItemNum(int itemid)
    {
        int num = 0;
        // Sums every stack of the id, where HasItem sees only the first.
        List<ItemObject> items = mItems.FindAll(i => i.itemid == itemid);
        for (int i = 0; i < items.Count; i++)
        {
            num += items[i].itemnum;
        }
        return num;
    }

    /// <summary>The items of an ItemsData.type (2 equipment, 5 gems).</summary>
    public List<ItemObject> GetItemsByType(int type)
    {
        // Looks up the config item data for each owned item on every call.
        return mItems.FindAll(i => ConfigManager.Instance.ItemsConfigClass.GetItemData(i.itemid).type == type);
    }

    /// <summary>The gems set in an equipment (ItemObject.id).</summary>
    public List<ItemObject> GetDiamondByEquipid(int equipId)
    {
        // equipitemid holds the row id (ItemObject.id) of the equipment a gem is set in.
        return mItems.FindAll(i => i.equipitemid == equipId);
    }
    #endregion

    #region missions, tasks, guides
    public void AddMission(UserMission mission)
    {
        mMissions.Add(mission);
    }

    /// <summary>The chapter's record; a chapter not played yet gets an empty one.</summary>
    public UserMission GetUserMission(int type, int chapter)
    {
        // A missing record is created and added but not saved. It still shows in GetMissionStr,
        // while GetMissionChapterSection skips it because it has no sections.
        UserMission mission = mMissions.Find(m => m.type == type && m.chapter == chapter);
        if (mission == null)
        {
            mission = new UserMission();
            mission.type = type;
            mission.chapter = chapter;
            mMissions.Add(mission);
        }
        return mission;
    }

    /// <summary>A section won: its best stars are kept.</summary>
    public void UpdateMission(int type, int chapter, int section, int star)
    {
        List<UserMissionStar> sections = GetUserMission(type, chapter).sections;
        // Section k is expected at index k-1, so sections must be stored in order. A section past
        // the count is appended.
        if (section <= sections.Count)
        {
            sections[section - 1].star = System.Math.Max(sections[section - 1].star, star);
        }
        else
        {
            UserMissionStar sectionStar = new UserMissionStar();
            sectionStar.section = section;
            sectionStar.star = star;
            sections.Add(sectionStar);
        }
        Save(ServiceManager.UpdateUserMission);
    }

    /// <summary>[chapter, section] of the next section to play (type 0 normal, 1 elite); after the last, one past it.</summary>
    public List<int> GetMissionChapterSection(int type)
    {
        int chapter = 1;
        int played = 0;
        for (int i = 0; i < mMissions.Count; i++)
        {
            // Picks the highest chapter that has any played sections. played becomes that
            // chapter's section count.
            if (mMissions[i].type == type && mMissions[i].sections.Count > 0 && mMissions[i].chapter >= chapter)
            {
                chapter = mMissions[i].chapter;
                played = mMissions[i].sections.Count;
            }
        }
        int sections;
        int maxChapter;
        if (type == 0)
        {
            sections = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapter).subs.Count;
            maxChapter = ConfigManager.Instance.MissionConfigClass.GetMaxChapter();
        }
        else
        {
            sections = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter).subs.Count;
            maxChapter = ConfigManager.Instance.SMissionConfigClass.GetMaxChapter();
        }
        // If chapter 2 has 5 sections, all 5 are played and the last chapter is 3, the result is
        // [3,1]. With 2 played it is [2,3]. With no records it is [1,1].
        if (played >= sections && chapter < maxChapter)
        {
            return new List<int> { chapter + 1, 1 };
        }
        return new List<int> { chapter, played + 1 };
    }

    /// <summary>"chapter,type,award_geted|section,star|...;" a chapter.</summary>
    public string GetMissionStr()
    {
        string str = string.Empty;
        for (int i = 0; i < mMissions.Count; i++)
        {
            // For example, chapter 1, type 0, award 0 with sections (1,3) and (2,2) gives
            // "1,0,0|1,3|2,2;".
            str += mMissions[i].chapter + "," + mMissions[i].type + "," + mMissions[i].award_geted;
            for (int j = 0; j < mMissions[i].sections.Count; j++)
            {
                str += "|" + mMissions[i].sections[j].section + "," + mMissions[i].sections[j].star;
            }
            str += ";";
        }
        return str;
    }

    public void SetUserTasks(List<UserTaskInfo> tasks)
    {
        mTasks = tasks;
    }

    public void UpdateUserTaskInfo(int id, int type, int tag, string progress)
    {
        UserTaskInfo task = mTasks.Find(t => t.id == id);
        // A new task id is inserted into the save; a known id is updated.
        bool isNew = task == null;
        if (isNew)
        {
            task = new UserTaskInfo();
            task.id = id;
            mTasks.Add(task);
        }
        task.type = type;
        task.tag = tag;
        task.progress = progress;
        if (isNew)
        {
            Save(() => ServiceManager.InsertUserTaskInfo(id, type, tag, progress));
        }
        else
        {
            Save(() => ServiceManager.UpdateUserTaskInfo(id, type, tag, progress));
        }
    }

    public List<UserGuidesInfo> GetUserAllGuideSteps()
    {
        // The live list: callers that edit a guide change the role's copy in place.
        return mGuides;
    }

    public void SetUserGuides(List<UserGuidesInfo> guides)
    {
        mGuides = guides;
    }
    #endregion
}
