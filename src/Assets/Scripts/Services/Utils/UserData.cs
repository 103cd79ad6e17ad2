using System.Collections.Generic;

// The player's saved records, one per row of the local database (DBUserInfoManager); strings are never null.

public class UserInfo
{
    public string userid = string.Empty;
    public string username = string.Empty;
    public int level;
    public int occ;
    public string occs = string.Empty;
    public int coin;
    public int gold;
    public int vip;
    public string sign = string.Empty;
    public string astrictshop = string.Empty;
    public string firstsign = string.Empty;
    public string lastsign = string.Empty;
    public int combo;
    public int continuesign;
    public string lastlogin = string.Empty;
    public int babynum;
    public int heroawardlevel;
    public int equipawardlevel;
    public int labpoint;
    public int labcount;
    public string mission = string.Empty;
    public int passnum;
    public int passtime;
    public int lotterycount;
    public string lasttime = string.Empty;
    public int goldlotteryleft;
    public int goldlotteryright;
    public int dialotteryleft;
    public int dialotteryright;
}

/// <summary>An owned hero or baby. isFormation: 0 none, 1 the leader, 2 and 3 in reserve, 4 the baby.</summary>
public class NpcObject
{
    public int id;
    public int npcId;
    public int level;
    public int isFight;
    public int isFormation;
    public int isBaby;
}

/// <summary>An owned stack of items; equipheroid is the hero (NpcObject.id) that wears it, equipitemid the equipment a gem is set in.</summary>
public class ItemObject
{
    public int id;
    public int itemid;
    public int strengthlevel;
    public int addlevel;
    public int itemnum;
    public int equipheroid;
    public int equipitemid;
}

/// <summary>One chapter of one mission type (0 normal, 1 elite): the stars of each section played, in order.</summary>
public class UserMission
{
    public int chapter;
    public int type;
    /// <summary>One flag a chapter reward, '_' between them: 0 not taken, 1 taken.</summary>
    public string award_geted = "0_0_0_0";
    public List<UserMissionStar> sections = new List<UserMissionStar>();
}

public class UserMissionStar
{
    public int section;
    public int star;
}

/// <summary>A guide and its steps, "index,state|index,state|".</summary>
public class UserGuidesInfo
{
    public int id;
    public int ispass;
    public string stepstate = string.Empty;
}

/// <summary>A task's state: tag 1 when it is done.</summary>
public class UserTaskInfo
{
    public int id;
    public int type;
    public int tag;
    public string progress = string.Empty;
}
