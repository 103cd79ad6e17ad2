// The codes and limits that the config tables and the screens share.

public static class SignInConfig
{
    // reward codes of sign_conf and vip_conf; any other code is an item id
    public const int GOLD_ID = 1;
    public const int COIN_ID = 2;
    public const int HERO_ID = 4000007;
}

// the detail popup's kinds (PropDetailController.SetType)
public static class EnumPropState
{
    public const int NORESOURCE = 1;
    public const int GOLD = 2;
    public const int COIN = 3;
    public const int RES = 4;
    // the shop's gem detail is an item detail
    public const int SHOPS = 1;
}

public static class EnumEquipState
{
    public const int NOROLEBAG = 4;
}

public static class EnumEquitColor
{
    public const int PURPLE = 3;
}

public enum MAXQUALITY
{
    ITEM_QUALITY_MAX = 6,
}

// ItemsData.type
public static class ItemType
{
    public const int ITEM_BUFF = 1;
    public const int ITEM_PIECE = 3;
}

public enum EItemType
{
    EquipFrag = 4,
}

// CarbonReward.type
public enum EResourceType
{
    rtGold = 1,
    rtCoin = 2,
    rtItem = 3,
    rtFighter = 4,
}

// IFightModel.type: 0 hero, 1 enemy, 2 boss, 3 baby
public enum SubType
{
    BASEHERO = 0,
    ACTIVEBOSS = 2,
}

public enum HERODETAILTYPE
{
    HERODETAIL_FORMATION_LIST = 1,
    HERODETAIL_INSTATACK_SELECT_LIST = 2,
    HERODETAIL_INSTATACK_LIST = 3,
    HERODETAIL_COMPOSE = 4,
}

public enum HEROTAB
{
    HERO_STATUS = 0,
}

// GameConfig.GetGreenVersions()
public static class GreenVersions
{
    public const int All = 0;
    public const int Macao = 1;
    public const int RENBENEX = 2;
}

// the argument of "Event_UIReFresh"
public static class UIREFRESH
{
    public const int REFRESH_DIAMONDSHOP_VIP = 12;
}

public static class RewardState
{
    public const int InProcess = 0;
    public const int OnHand = 1;
    public const int Geted = 2;
}

// the task types of ServiceManager.CheckUserTask
public static class GameGoalConfig
{
    public const int NOMAL_TYPE = 5;
}

public static class IAPPropID
{
    // does the id that the payment callback hands back belong to this pay id
    public static bool IDContrains(string payId, string callbackId)
    {
        return payId == callbackId;
    }
}
