/*
 * Keeps a single main role object in step with a local database through DBUserInfoManager.
 * InitService starts the scene service and opens the database, then uses the device's unique
 * identifier as the user key. If a saved row exists for that key, GetData rebuilds the role from
 * it; if not, SetFirstData builds a starting profile and inserts it. After startup, callers change
 * the role first and then call the matching Update, Insert or Delete writer, which reads the
 * current value back from the role. The Check task methods compare the role's heroes, items and
 * power with task config and mark matching tasks complete.
 */
using UnityEngine;
using System.Collections.Generic;
using csvDataAccess;

public static class ServiceManager
{
    /// <summary>
    /// Stays null until InitService runs. Every other method reaches the main role and the id
    /// generators through it, so any call made before InitService dereferences null.
    /// </summary>
    public static SceneService ServiceScene = null;

    public static void Init()
    {

    }

    public static void Destroy()
    {

    }

    /// <summary>
    /// Turns a value into SQL literal text by wrapping it in single quotes and doubling each quote
    /// inside it, so it's becomes 'it''s' and null becomes ''. String columns go through this
    /// helper. Numeric columns are passed as bare ToString text, except passnum, passtime and
    /// continuesign, which are quoted by hand.
    /// </summary>
    static string SqlText(string value)
    {
        if (value == null)
        {
            return "''";
        }
        return "'" + value.Replace("'", "''") + "'";
    }

	/// <summary>
	/// The order of these steps matters. ServiceScene must exist before GetData or SetFirstData
	/// call GetMainRole, and the database must be open before GetUserInfo runs. The device
	/// identifier is both the sign-in id and the userid key of the user row. A null result means no
	/// row exists yet, so the first-run path is taken.
	/// </summary>
	public static void InitService()
	{
        ServiceScene = new SceneService();
        ServiceScene.Start();
		DBUserInfoManager.OpenLocalDB();
		string uid =UnityEngine.SystemInfo.deviceUniqueIdentifier;
        UserInfo info = DBUserInfoManager.GetUserInfo(uid);
        CSharpRoot.Instance.ProfileSignIn(uid);
        FA.Instance.Login();
        if (info == null)
        {
            SetFirstData();
        }
        else
        {
            GetData(uid);
        }
	}

    /// <summary>
    /// Rebuilds the main role from the stored user row, the npc and item tables, tasks and guides.
    /// InitService calls it only after GetUserInfo has found a row for this id. List columns are
    /// stored as delimited text, and every split loop skips empty pieces, so a trailing separator
    /// such as "1,2," gives two entries rather than three.
    /// </summary>
    public static void GetData( string userid)
    {

        RoleObject role =  ServiceScene.GetMainRole();
        role.userid = userid;
		
		UserInfo info = DBUserInfoManager.GetUserInfo(userid);
		// Each non-empty piece of the comma list is parsed with int.Parse, so a non-numeric piece
		// throws and stops the load partway.
		string [] occArray = info .occs.Split(new char[]{','});
		for(int i = 0 ; i < occArray.Length;i++)
		{
			if(occArray[i] == string.Empty)
			{
				continue;
			}
			role.AddOcc(int.Parse(occArray[i]));
		}
		
		role.SetOcc(info.occ);
		
		role.SetContinueSign(info.continuesign);
        // The role id is always set to 0 on load, the same value SetFirstData uses.
        int id = 0;
        string name = info.username;
        int level = info.level;
        int coin = info.coin;
        int gold = info.gold;

        int labpoint = info.labpoint;
        int labcount = info.labcount;

        int vip = info.vip;

        string signs = info.sign;
        string astrictshop = info.astrictshop;

        string firstsign = info.firstsign;
        string lastsign = info.lastsign;

        int  passnum = info.passnum;
        int  passtime = info.passtime;

        int  lotterycount = info.lotterycount;
        string  lasttime = info.lasttime;

        int goldlotteryleft = info.goldlotteryleft;
        int goldlotteryright = info.goldlotteryright;
        int dialotteryleft = info.dialotteryleft;
        int dialotteryright = info.dialotteryright;
        
        // An empty sign column skips SetSignData entirely, so the role keeps whatever sign data it
        // held before this call. The astrictshop block below follows the same rule.
        if(signs!=string.Empty)
        {
            string[] signArray = signs.Split(new char[]{','});

            var list = new List<string>();
            for (int i = 0; i < signArray.Length; i++)
            {
                if (signArray[i] == string.Empty)
                {
                    continue;
                }
                list.Add(signArray[i]);
            }
            role.SetSignData(list);
        }

        if (astrictshop != string.Empty)
        {
            string[] shops = astrictshop.Split(new char[] { ',' });
            var list = new List<string>();
            for (int i = 0; i < shops.Length; i++)
            {
                if (shops[i] == string.Empty)
                {
                    continue;
                }
                list.Add(shops[i]);
            }
            role.SetAstrictshopsData(list);
        }

        role.SetFirstSign(firstsign);
        role.SetLastSign(lastsign);

        role.SetCombo(info.combo);

        role.SetLastLogin(info.lastlogin);

        role.SetLastTime(lasttime);

        role.SetGoldLotteryLeftCount(goldlotteryleft);
        role.SetGoldLotteryRightCount(goldlotteryright);
        role.SetDiaLotteryLeftCount(dialotteryleft);
        role.SetDiaLotteryRightCount(dialotteryright);
        // Runs only after all four lottery counts have been loaded, so it works on the stored
        // values.
        role.InDayToAstLotteryCount();

        role.id = id;
        role.SetName(name);
        role.level = level;
        role.SetPassNum(passnum);
        role.SetPassTime(passtime);
        role.AddCoin(coin);
        role.AddGold(gold);
        role.SetVip(vip);
        role.AddLabPoint(labpoint);
        role.SetLotteryCount(lotterycount);

		// Each stored npc row id is registered with the scene service, which is also where
		// GetRandomNpcId draws new ids from. The maximum starts at 1, so heroes at levels 3, 7 and
		// 5 give 7, and heroes all at level 1 give 1. A null list leaves both the npcs and the max
		// level unset.
		List<NpcObject> npcs = DBUserInfoManager.GetUserNpcs();
		if(npcs != null)
		{
			role.SetNpcs(npcs);
            int maxlevel = 1;
			for(int i =0 ;i < npcs.Count ; i++)
			{
                if (npcs[i].level > maxlevel)
                {
                    maxlevel = npcs[i].level;
                }
                ServiceScene.AddRandomNpcId(npcs[i].id);
			}
            role.SetHeroMaxLevel(maxlevel);
		}

        // Item row ids are registered the same way, so GetRandomItemId works with the same scene
        // service that now holds the loaded ids.
        List<ItemObject> items = DBUserInfoManager.GetUserItems();
        if (items != null)
        {
            role.SetItems(items);
            for (int i = 0; i < items.Count; i++)
            {
                ServiceScene.AddRandomItemId(items[i].id);
            }
        }

		// Missions are records separated by ';'. Each record is "chapter,type,award" followed by
		// '|'-separated "section,star" pairs. For example, "1,0,0|1,3|2,2;" gives chapter 1, type
		// 0, award_geted "0" and sections (1,3) and (2,2), and the empty record after the final
		// ';' is skipped. A record with fewer fields throws.
		string missions = info.mission;

        if (missions != string.Empty)
        {
            string[] cms = missions.Split(new char[] { ';' });
            for (int i = 0; i < cms.Length; i++)
            {
                if (cms[i] == string.Empty)
                {
                    continue;
                }
                string[] index = cms[i].Split(new char[] { '|' });
                string[] cmsids = index[0].Split(new char[] { ',' });
                UserMission mission = new UserMission();
                mission.chapter = int.Parse(cmsids[0]);
                mission.type = int.Parse(cmsids[1]);
                mission.award_geted = cmsids[2];
                List<UserMissionStar> sections = new List<UserMissionStar>();
                for (int j = 1; j < index.Length; j++)
                {
                    if (index[j] == string.Empty)
                    {
                        continue;
                    }
                    UserMissionStar star = new UserMissionStar();
                    string[] cmsStar = index[j].Split(new char[] { ',' });
                    star.section = int.Parse(cmsStar[0]);
                    star.star = int.Parse(cmsStar[1]);
                    sections.Add(star);
                }
                mission.sections = sections;
                role.AddMission(mission);
            }
        }

        role.SetUserTasks(DBUserInfoManager.GetUserTasks());

        role.SetUserGuides(DBUserInfoManager.GetUserGuides());

        // The day key is year-month-day with no zero padding, and it is compared as a string with
        // the stored lastlogin. Any difference, including an empty lastlogin, counts as a new day.
        System.DateTime dt = System.DateTime.Now;
        string today = dt.Year + "-" + dt.Month + "-" + dt.Day;
        if (info.lastlogin == string.Empty || today != info.lastlogin)
        {
            // On a new day the baby count comes from config and the lab count goes back to 0. Each
            // role setter runs before its Update writer, because each writer reads the value back
            // from the role.
            role.SetBabyNum(ConfigManager.Instance.GameConfigClass.GetBabyNum());
            role.SetLastLogin(today);
            UpdateUserLastLogin();
            UpdateUserBabyNum();
            role.SetLabCount(0);
            UpdateUserLabCount();
        }
        else
        {
            role.SetBabyNum(info.babynum);
            role.SetLabCount(labcount);
        }
        role.SetEquipAwardLevel(info.equipawardlevel);
        role.SetHeroAwardLevel(info.heroawardlevel);
        // Called last, after every field, list and daily reset has been applied to the role.
        role.SetReady();
    }

    /// <summary>
    /// Builds the starting profile for a device that has no saved row. It sets occupation 4000013
    /// at level 1 with vip 0 and adds one level-1 npc flagged as a baby for each baby entry in hero
    /// config. It also adds four items (4001, 4002, 4003 and 4006) with a count of 2 each, all
    /// drawing ids from the scene service's generators. Nothing is written to the database until
    /// InsertUserInfo near the end.
    /// </summary>
    static void SetFirstData()
    {
        string uid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        int id = 0;
        RoleObject role = ServiceScene.GetMainRole();
        role.userid = uid;
        role.id = id;
        role.SetOcc(4000013);
        role.level = 1;
        role.AddOcc(4000013);
        role.SetVip(0);
        List<HeroData> babys = ConfigManager.Instance.HeroConfigClass.GetBabysData();
        for (int i = 0; i < babys.Count; i++)
        {
			NpcObject npc = new NpcObject();
			npc.id = ServiceScene.GetRandomNpcId();
			npc.isFight = 0;
			npc.isFormation = 0;
			npc.npcId = babys[i].id;
			npc.level = 1;
            npc.isBaby = 1;
			role.AddNpcs(npc);
        }
		ItemObject item = new ItemObject();
		item.id = ServiceScene.GetRandomItemId();
		item.itemid = 4001;
		item.strengthlevel = 0;
		item.addlevel = 0;
		item.equipheroid = 0;
        item.equipitemid = 0;
		item.itemnum = 2;
		role.AddItem(item);

        ItemObject item1 = new ItemObject();
        item1.id = ServiceScene.GetRandomItemId();
        item1.itemid = 4002;
        item1.strengthlevel = 0;
        item1.addlevel = 0;
        item1.equipheroid = 0;
        item1.equipitemid = 0;
        item1.itemnum = 2;
        role.AddItem(item1);

        ItemObject item2 = new ItemObject();
        item2.id = ServiceScene.GetRandomItemId();
        item2.itemid = 4003;
        item2.strengthlevel = 0;
        item2.addlevel = 0;
        item2.equipheroid = 0;
        item2.equipitemid = 0;
        item2.itemnum = 2;
        role.AddItem(item2);

        ItemObject item3 = new ItemObject();
        item3.id = ServiceScene.GetRandomItemId();
        item3.itemid = 4006;
        item3.strengthlevel = 0;
        item3.addlevel = 0;
        item3.equipheroid = 0;
        item3.equipitemid = 0;
        item3.itemnum = 2;
        role.AddItem(item3);

        role.InDayToAstLotteryCount();

        System.DateTime dt = System.DateTime.Now;
        string today = dt.Year + "-" + dt.Month + "-" + dt.Day;
        role.SetLastLogin(today);
        role.SetLastTime(today);
        // A fresh profile starts with a baby count of 3. Later daily resets in GetData take the
        // count from config instead.
        role.SetBabyNum(3);
        role.SetEquipAwardLevel(0);
        role.SetHeroAwardLevel(0);
		
		List<UserGuidesInfo> listGuide = new List<UserGuidesInfo>();
		
		// Each configured guide starts not passed. Its stepstate holds one "index,0|" entry per
		// step, so a guide with step indices 1 and 2 gets "1,0|2,0|".
		Dictionary<int,StepDataDic> stepDir = ConfigManager.Instance.UserGuideConfigClass.GetAllSteps();
		foreach(StepDataDic d in stepDir.Values)
		{
			UserGuidesInfo userGuide = new UserGuidesInfo();
			userGuide.id = d.id;
			userGuide.ispass = 0;
			string cstepstates = string.Empty;
			for(int i = 0; i < d.mUserSteps.Count;i++)
			{
				cstepstates = cstepstates +  d.mUserSteps[i].index + ",0|";
			}
			userGuide.stepstate = cstepstates;
			listGuide.Add(userGuide);
		}
		role.SetUserGuides(listGuide);
		
        // Must run after the role is fully populated, because InsertUserInfo reads every value it
        // writes from the role. SetReady follows only after the rows have been inserted.
        InsertUserInfo();
        role.SetReady();
    }
	
	/// <summary>
	/// Creates a level-1 hero with a fresh id, copies isBaby from the hero's config entry, adds it
	/// to the role and inserts its row. The new NpcObject is returned so the caller can use its
	/// generated id. When no config entry exists, the requested id is logged as an error.
	/// </summary>
	public static NpcObject AddNPC(int npcid)
	{
		RoleObject role = ServiceScene.GetMainRole();
		NpcObject npc = new NpcObject();
		npc.id = ServiceScene.GetRandomNpcId();
		npc.isFight = 0;
		npc.isFormation = 0;
		npc.npcId = npcid;
		npc.level = 1;
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcid);
        if (data == null)
        {
            UnityEngine.Debug.LogError(npcid);
        }
        npc.isBaby = data.isbaby;
		role.AddNpcs(npc);

        InsertNpcInfo(npc);
		return npc;
	}
	
	/// <summary>
	/// The role is updated first, then the whole occupation list string is rewritten, rather than a
	/// single entry being added.
	/// </summary>
	public static void AddOcc(int occId)
	{
		RoleObject role = ServiceScene.GetMainRole();
		role.AddOcc(occId);
		UpdateUserOccs();
	}

    /// <summary>
    /// Caps a single addition at 987654321, while negative amounts pass through unchanged. Only the
    /// role changes here. UpdateUserCoin must be called to store the new total, and AddGold below
    /// follows the same rule with UpdateUserGold.
    /// </summary>
    public static void AddCoin(int money)
    {
        int addmoney = Mathf.Min(money, 987654321);
        RoleObject role = ServiceScene.GetMainRole();
        role.AddCoin(addmoney);
    }

	public static void AddGold(int money)
	{
        int addmoney = Mathf.Min(money, 987654321);
        RoleObject role = ServiceScene.GetMainRole();
        role.AddGold(addmoney);
	}

    public static ItemObject InlayGem(int itemid, int id)
    {
        RoleObject role = ServiceScene.GetMainRole();
        ItemObject item = role.HasItem(itemid);
        List<ItemObject> gems = role.GetDiamondByEquipid(id);
        if (gems.Count == 0)
        {
            role.AddItem(item);
        }
        else
        {
            
        }
        return null;
 
    }

    /// <summary>
    /// Handles three cases. When the config maxnum is 1, each unit becomes its own row with itemnum
    /// 1, and the last one created is returned, so AddItem(id, 3) inserts three rows. A stackable
    /// item not yet owned gets one new row with itemnum set to num. An owned stackable item has its
    /// count raised in the role and its row updated.
    /// </summary>
    public static ItemObject AddItem(int itemid, int num)
    {
        RoleObject role = ServiceScene.GetMainRole();
        ItemObject item = role.HasItem(itemid);
        ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
        if (data.maxnum == 1)
        {
            for (int i = 0; i < num; i++)
            {
                item = new ItemObject();
                item.id = ServiceScene.GetRandomItemId();
                item.itemid = itemid;
                item.itemnum = 1;
                item.strengthlevel = 0;
                item.addlevel = 0;
                item.equipheroid = 0;
                item.equipitemid = 0;
                role.AddItem(item);
                InsertItemInfo(item);
            }
        }
        else if (item == null)
        {
            item = new ItemObject();
            item.id = ServiceScene.GetRandomItemId();
            item.itemid = itemid;
            item.itemnum = num;
            item.strengthlevel = 0;
            item.addlevel = 0;
            item.equipheroid = 0;
            item.equipitemid = 0;
            role.AddItem(item);
            InsertItemInfo(item);
        }
        else
        {
            // The count written on the next line is read from item after role.AddItem(itemid, num)
            // has run, so these two lines must stay in this order.
            role.AddItem(itemid, num);
            UpdateItemInfo(item.id, item.itemnum);
        }

        return item;
    }

    /// <summary>
    /// Writes the user row and then one row for every npc, item and guide the role holds.
    /// InsertInfo receives no column names, so each value array must follow the table's column
    /// order exactly. Sign, astrictshop, firstsign, lastsign and mission are always written empty
    /// here, and combo and continuesign are always written as 0, whatever the role holds.
    /// </summary>
    static void InsertUserInfo()
    {
		RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string name = role.GetName();
        int level = role.level;
        int occ = role.GetOcc();
        string occstr = role.GetOccStr();
        int coin = role.GetCoin();
        int gold = role.GetGold();
        int labpoint = role.GetLabPoint();
        int labcount = role.GetLabCount();
        int vip = role.GetVip();
        string signstr = string.Empty;
        string astrictshop = string.Empty;
        string firstsign = string.Empty;
        string lastsign = string.Empty;
        int continuesign = 0;
        int combo = 0;
        string lastlogin = role.GetLastLogin();
        int babynum = role.GetBabyNum();
        int heroawardlevel = role.GetHeroAwardLevel();
        int equipawardlevel = role.GetEquipAwardLevel();
        string mission = string.Empty;
        int  passnum = role.GetPassNum();
        int passtime = role.GetPassTime();
        int lotterycount =  role.GetLotteryCount();
        string lasttime = role.GetLastTime();

        int goldlotteryleft = role.GetGoldLotteryLeftCount();
        int goldlotteryright = role.GetGoldLotteryRightCount();

        int dialotteryleft = role.GetDiaLotteryLeftCount();
        int dialotteryright = role.GetDiaLotteryRightCount();

		DBUserInfoManager.InsertInfo("UserInfoTable", 
		                             new string[] { SqlText(userid),SqlText(name),level.ToString(),occ.ToString(),SqlText(occstr),
		                             coin.ToString(),gold.ToString(),
                                     vip.ToString(), SqlText(signstr),SqlText(astrictshop),
                                     SqlText(firstsign),SqlText(lastsign),combo.ToString(),continuesign.ToString(),
                                     SqlText(lastlogin),babynum.ToString(),heroawardlevel.ToString(),equipawardlevel.ToString(),
                                     labpoint.ToString(),labcount.ToString(),SqlText(mission)
                                    ,"'"+passnum+"'","'"+passtime+"'",lotterycount.ToString()
                                    ,SqlText(lasttime),goldlotteryleft.ToString(),goldlotteryright.ToString(),
                                    dialotteryleft.ToString(),dialotteryright.ToString()}, true);

		// The npc and item value orders here match those in InsertNpcInfo and InsertItemInfo,
		// which insert a single row later.
		List<NpcObject> npcs = role.GetNpcs();
		for(int i = 0 ;i < npcs.Count ; i++)
		{
			DBUserInfoManager.InsertInfo("UserNpcTable", 
			                             new string[] { npcs[i].id.ToString(),npcs[i].npcId.ToString(),npcs[i].level.ToString(),npcs[i].isFight.ToString(),
			                             npcs[i].isFormation.ToString(),npcs[i].isBaby.ToString() }, true);
		}

        List<ItemObject> items = role.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            DBUserInfoManager.InsertInfo("UserItemTable",
                                         new string[] { items[i].id.ToString(), items[i].itemid.ToString(),items[i].strengthlevel.ToString(),
			                             items[i].addlevel.ToString(),items[i].itemnum.ToString(),items[i].equipheroid.ToString(),
                                         items[i].equipitemid.ToString()}, true);
        }

        // Each guide's stepstate string, such as "1,0|2,0|", is stored quoted through SqlText.
        List<UserGuidesInfo> guidesstate = role.GetUserAllGuideSteps();
        for (int i = 0; i < guidesstate.Count; i++)
        {
            int guideid = guidesstate[i].id;
            int ispass = guidesstate[i].ispass;
            string stepstate = guidesstate[i].stepstate;
            DBUserInfoManager.InsertInfo("UserGuideStepTable",
                                         new string[] { guideid.ToString(), ispass.ToString(),
			                             SqlText(stepstate)}, true);
        }
    }

    /// <summary>
    /// Every UpdateUser writer follows this pattern: it reads the current value from the main role
    /// and writes that one column of the UserInfoTable row whose userid matches. Each one must
    /// therefore be called after the role has been changed.
    /// </summary>
    public static void UpdateUserLastTime()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string lasttime = role.GetLastTime();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "lasttime" },
                                     new string[] { SqlText(lasttime) }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserGoldLotteryLeftCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int goldlotteryleft = role.GetGoldLotteryLeftCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "goldlotteryleft" },
                                     new string[] { goldlotteryleft.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserGoldLotteryRightCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int goldlotteryright = role.GetGoldLotteryRightCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "goldlotteryright" },
                                     new string[] { goldlotteryright.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserDiaLotteryLeftCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int dialotteryleft = role.GetDiaLotteryLeftCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "dialotteryleft" },
                                     new string[] { dialotteryleft.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserDiaLotteryRightCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int dialotteryright = role.GetDiaLotteryRightCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "dialotteryright" },
                                     new string[] { dialotteryright.ToString() }, "userid", SqlText(userid), false);
    }
	
	/// <summary>
	/// Reads the role's name field directly, while InsertUserInfo uses GetName.
	/// </summary>
	public static void UpdateUserName()
	{
		RoleObject role = ServiceScene.GetMainRole();
		string userid = role.userid;
		string ousername = role.name;
		DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "username" }, 
		                             new string[] { SqlText(ousername) }, "userid", SqlText(userid), false);
	}

    public static void UpdateUserLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int level = role.level;
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "level" },
                                     new string[] { level.ToString() }, "userid", SqlText(userid), false);
    }

    /// <summary>
    /// passnum is written as quoted text, as in InsertUserInfo, and UpdateUserPasstime does the
    /// same for passtime.
    /// </summary>
    public static void UpdateUserPassnum()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int passnum = role.GetPassNum();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "passnum" },
                                     new string[] { "'"+passnum+"'"}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserPasstime()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int passtime = role.GetPassTime();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "passtime" },
                                     new string[] { "'"+passtime+"'"}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLotteryCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int lotterycount = role.GetLotteryCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "lotterycount" },
                                     new string[] { lotterycount.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserCombo()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int combo = role.GetCombo();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] {"combo" }, 
		                             new string[] { combo.ToString()}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserOcc()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int occ = role.GetOcc();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "occ" }, 
		                             new string[] { occ.ToString()}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserOccs()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string occs = role.GetOccStr();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "occs" }, 
		                             new string[] { SqlText(occs)}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserCoin()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int coin = role.GetCoin();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "coin" },
		                             new string[] { coin.ToString()}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserGold()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int gold = role.GetGold();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "gold" },
		                             new string[] { gold.ToString()}, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLabPoint()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int labpoint = role.GetLabPoint();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "labpoint" },
                                     new string[] { labpoint.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserLabCount()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int labcount = role.GetLabCount();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "labcount" },
                                     new string[] { labcount.ToString() }, "userid", SqlText(userid), false);
    }

    /// <summary>
    /// Passes true as the final argument, as UpdateUserMission does, while the other single-column
    /// user writers pass false.
    /// </summary>
    public static void UpdateUserVip()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int vip = role.GetVip();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "vip" }, 
                                    new string[] { vip.ToString()}, "userid",  SqlText(userid), true);
    }

    /// <summary>
    /// The mission string from GetMissionStr is stored as one quoted value. GetData reads that
    /// column back in the ';', '|' and ',' format described there.
    /// </summary>
    public static void UpdateUserMission()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string missionstr = role.GetMissionStr();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "mission" },
                                    new string[] { SqlText(missionstr) }, "userid", SqlText(userid), true);
    }

    /// <summary>
    /// GetData calls this on the first load of a new day, right after it sets the role's lastlogin
    /// to today's key.
    /// </summary>
    public static void UpdateUserLastLogin()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string lastlogin = role.GetLastLogin();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "lastlogin" },
                                     new string[] { SqlText(lastlogin) }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserBabyNum()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int babynum = role.GetBabyNum();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "babynum" },
                                     new string[] { babynum.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserHeroAwardLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int heroawardlevel = role.GetHeroAwardLevel();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "heroawardlevel" },
                                     new string[] { heroawardlevel.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateUserEquipAwardLevel()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        int equipawardlevel = role.GetEquipAwardLevel();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "equipawardlevel" },
                                     new string[] { equipawardlevel.ToString() }, "userid", SqlText(userid), false);
    }

    public static void UpdateAstrictshop()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string astrictshop = role.GetAstrictshop();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "astrictshop" },
                                     new string[] { SqlText(astrictshop) }, "userid", SqlText(userid), false);
    }

    /// <summary>
    /// Writes four columns in one call. Column names and values pair up by position, so both arrays
    /// must keep the same order.
    /// </summary>
    public static void UpdateUserSign()
    {
        RoleObject role = ServiceScene.GetMainRole();
        string userid = role.userid;
        string signstr = role.GetSignStr();
        string firstsign = role.GetFirstSign();
        string lastsign = role.GetLastSign();
        int continuesign = role.GetContinueSign();
        DBUserInfoManager.UpdateInfo("UserInfoTable", new string[] { "sign", "firstsign"
                                    ,"lastsign", "continuesign" },
                                    new string[] { SqlText(signstr), SqlText(firstsign), 
                                         SqlText(lastsign), "'" + continuesign + "'", }, "userid", SqlText(userid), false);
    }

    /// <summary>
    /// If this hero's level is above the role's recorded maximum, the maximum is raised first and
    /// the new level is passed to CSharpRoot.SetUserLevel. For example, a maximum of 5 and a hero
    /// at level 6 make the new maximum 6. The hero's level is stored in the strengthlevel column of
    /// the row whose id matches npc.id.
    /// </summary>
    public static void UpdateNpcInfo(NpcObject npc)
    {
        int maxlevel = ServiceScene.GetMainRole().GetHeroMaxLevel();
        if (npc.level > maxlevel)
        {
            ServiceScene.GetMainRole().SetHeroMaxLevel(npc.level);
            CSharpRoot.Instance.SetUserLevel(npc.level);
        }
        DBUserInfoManager.UpdateInfo("UserNpcTable", new string[] { "npcid", "strengthlevel", "isfight", "isformation" },
                                     new string[] { npc.npcId.ToString(), npc.level.ToString(), npc.isFight.ToString(), npc.isFormation.ToString(), }, "id", npc.id.ToString(), false);
    }
	
	public static void DeleteNpcInfo(int id)
	{
        DBUserInfoManager.DeleteInfo("UserNpcTable", new string[] { "id" }, new string[] { id.ToString() }, false);
	}
	
	/// <summary>
	/// Inserts a single hero row with the same value order used by the npc loop in InsertUserInfo.
	/// AddNPC calls it after adding the hero to the role.
	/// </summary>
	public static void InsertNpcInfo(NpcObject npc)
	{
        DBUserInfoManager.InsertInfo("UserNpcTable", new string[] { npc.id.ToString(),npc.npcId.ToString(),npc.level.ToString(),npc.isFight.ToString(),
			                            npc.isFormation.ToString(),npc.isBaby.ToString() }, false);
	}
	
	public static void InsertItemInfo(ItemObject item)
	{
        DBUserInfoManager.InsertInfo("UserItemTable", new string[] { item.id.ToString(), item.itemid.ToString(),item.strengthlevel.ToString(),
			                             item.addlevel.ToString(),item.itemnum.ToString(),item.equipheroid.ToString(),
                                         item.equipitemid.ToString()}, false);
	}
	
	/// <summary>
	/// Rewrites every stored field of one item row, matched by the item's id. The overload below
	/// rewrites only itemnum.
	/// </summary>
	public static void UpdateItemInfo(ItemObject item)
	{
        DBUserInfoManager.UpdateInfo("UserItemTable", new string[] {"itemid","strengthlevel","addlevel","itemnum",
                                     "equipheroid","equipitemid"}, 
	                             new string[] { item.itemid.ToString(),item.strengthlevel.ToString(),item.addlevel.ToString(),item.itemnum.ToString(),
			                                     item.equipheroid.ToString(),item.equipitemid.ToString() }, "id", item.id.ToString(), false);
		
	}

    /// <summary>
    /// AddItem uses this overload when it adds to an existing stack.
    /// </summary>
    public static void UpdateItemInfo(int id,int num)
    {
        DBUserInfoManager.UpdateInfo("UserItemTable", new string[] {"itemnum"}, 
	                             new string[] { num.ToString()}, "id", id.ToString(), false);
    }
	
	public static void DeleteItemInfo(int id)
	{
        DBUserInfoManager.DeleteInfo("UserItemTable", new string[] { "id" }, new string[] { id.ToString() }, false);
	}

    /// <summary>
    /// Only the progress value is quoted. type and tag are written as bare numbers in the row
    /// matched by id.
    /// </summary>
    public static void UpdateUserTaskInfo(int id,int type,int tag ,string progress)
    {
        DBUserInfoManager.UpdateInfo("UserTaskTable", new string[] { "type", "tag" ,"progress" }, 
	                             new string[] { type.ToString(),tag.ToString(), SqlText(progress)}, "id", id.ToString(), false);
    }

    public static void InsertUserTaskInfo(int id, int type, int tag, string progress)
    {
        DBUserInfoManager.InsertInfo("UserTaskTable", new string[] { id.ToString(),type.ToString(),tag.ToString(), SqlText(progress)}, false);
    }

    /// <summary>
    /// Logs each call at error level before writing ispass and the step state string to the row
    /// matched by guide id.
    /// </summary>
    public static void UpdateGuideStepInfo(int id,int ispass,string steps)
    {
        Debug.LogError("update :"+id+" ispass :"+ispass+" step :"+steps);
        DBUserInfoManager.UpdateInfo("UserGuideStepTable", new string[] { "ispass","step" }, 
	                             new string[] { ispass.ToString(), SqlText(steps.ToString())}, "id", id.ToString(), false);
    }

    /// <summary>
    /// Sends task types 2 to 7 to their checkers. Any other value does nothing here, and
    /// mission-clear types 0 and 1 go through CheckMissionTask instead.
    /// </summary>
    public static void CheckUserTask(int type)
    {
        if (type == 2)
        {
            CheckHeroLevelTask();
        }
        else if (type == 3)
        {
            CheckEquipLevelTask();
        }
        else if (type == 4)
        {
            CheckPowerTask();
        }
        else if (type == 5)
        {
            CheckEquipDiamondQuilityTask();
        }
        else if (type == 6)
        {
            CheckHeroQuilityTask();
        }
        else if (type == 7)
        {
            CheckEquipQuilityTask();
        }
    }

    /// <summary>
    /// Each type-2 task's condition is a single level. A task is marked done (tag 1, progress
    /// "100") as soon as any non-baby hero reaches that level, and the inner loop then stops. Baby
    /// heroes never count.
    /// </summary>
    static void CheckHeroLevelTask()
    {
        List<NpcObject> heros = ServiceScene.GetMainRole().GetNpcs();
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(2);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            int tempCondition = int.Parse(mt.condition);
            for (int j = 0; j < heros.Count; j++)
            {
				if(heros[j].isBaby==1)
				{
					continue;
				}
                if (heros[j].level >= tempCondition)
                {
                    ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 2, 1, "100");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Checks items of type 2 against each type-3 task. The stored addlevel is compared plus one,
    /// so an item with addlevel 4 meets a condition of 5.
    /// </summary>
    static void CheckEquipLevelTask()
    {
        List<ItemObject> equips = ServiceScene.GetMainRole().GetItemsByType(2);
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(3);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            int tempCondition = int.Parse(mt.condition);
            for (int j = 0; j < equips.Count; j++)
            {
                if (equips[j].addlevel + 1 >= tempCondition)
                {
                    ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 3, 1, "100");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Compares the role's total power with each type-4 threshold and marks every task whose
    /// threshold is met, with no per-item loop.
    /// </summary>
    static void CheckPowerTask()
    {
        int userpow = ServiceScene.GetMainRole().GetUserPower();
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(4);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            int tempCondition = int.Parse(mt.condition);
            if (userpow >= tempCondition)
            {
                ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 4, 1, "100");
            }
        }
    }
    static void CheckComboTask()
    {
	
	}

    /// <summary>
    /// The condition is "count,quality". For "3,2", three type-5 items whose config quality is 2
    /// complete the task. Items with no config entry are skipped, and counting stops once the task
    /// is marked.
    /// </summary>
    static void CheckEquipDiamondQuilityTask()
    {
        List<ItemObject> diamonds = ServiceScene.GetMainRole().GetItemsByType(5);
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(5);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            string[] conditions = mt.condition.Split(new char[] { ',' });
            int quilityCondition = int.Parse(conditions[1]);
            int leftCondition = int.Parse(conditions[0]);
            int count = 0;
            for (int j = 0; j < diamonds.Count; j++)
            {
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(diamonds[j].itemid);
                if (data != null)
                {
                    if (data.quality == quilityCondition)
                    {
                        count += 1;
                        if (count >= leftCondition)
                        {
                            ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 5, 1, "100");
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same "count,quality" rule as the gem check, but counts non-baby heroes by the quality in
    /// their hero config.
    /// </summary>
    static void CheckHeroQuilityTask()
    {
        List<NpcObject> heros = ServiceScene.GetMainRole().GetNpcs();
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(6);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            string[] conditions = mt.condition.Split(new char[] { ',' });
            int quilityCondition = int.Parse(conditions[1]);
            int leftCondition = int.Parse(conditions[0]);
            int count = 0;
            for (int j = 0; j < heros.Count; j++)
            {
				if(heros[j].isBaby==0)
				{
					HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heros[j].npcId);
					if (data.quality == quilityCondition)
					{
						count += 1;
						if (count >= leftCondition)
						{
							ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 6, 1, "100");
							break;
						}
					}
				}
            }
        }
    }

    /// <summary>
    /// Same "count,quality" rule applied to type-2 items, using the quality from each item's
    /// config.
    /// </summary>
    static void CheckEquipQuilityTask()
    {
        List<ItemObject> equips = ServiceScene.GetMainRole().GetItemsByType(2);
        List<TaskData> tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(7);
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            string[] conditions = mt.condition.Split(new char[] { ',' });
            int quilityCondition = int.Parse(conditions[1]);
            int leftCondition = int.Parse(conditions[0]);
            int count = 0;
            for (int j = 0; j < equips.Count; j++)
            {
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(equips[j].itemid);
                if (data.quality == quilityCondition)
                {
                    count += 1;
                    if (count >= leftCondition)
                    {
                        ServiceScene.GetMainRole().UpdateUserTaskInfo(id, 7, 1, "100");
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// cType 0 checks type-0 tasks, and any other cType checks type-1 tasks. Each condition is
    /// "type,chapter,section" and must match all three arguments exactly, so "1,2,4" completes only
    /// for cType 1, chapter 2, section 4. Every matching task is marked, not just the first.
    /// </summary>
    public static void CheckMissionTask(int cType,int chapter,int section)
    {
        List<TaskData> tasks = null;
        int type = 0;
        if (cType == 0)
        {
            type = 0;
            tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(0);
        }
        else
        {
            type = 1;
            tasks = ConfigManager.Instance.TaskConfigClass.GetTaskByType(1);
        }
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData mt = tasks[i];
            int id = mt.id;
            string[] conditions = mt.condition.Split(new char[] { ',' });
           
            int cctype = int.Parse(conditions[0]);

            int cchapter = int.Parse( conditions[1]);
            int csection = int.Parse(conditions[2]);

            if (cctype == cType && cchapter == chapter && csection == section)
            {
                ServiceScene.GetMainRole().UpdateUserTaskInfo(id, type, 1, "100");
            }
        }
    }
}
