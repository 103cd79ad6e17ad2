using System.Collections.Generic;

/// <summary>The cards of one lottery draw.</summary>
public class LotteryListData
{
    public List<LotteryItemData> itemlist = new List<LotteryItemData>();
}

/// <summary>One card drawn: its reward type, config id and row id.</summary>
public class LotteryItemData
{
    public int type;
    public int itemid;
    public int id;
}

// the screens name this namespace in their using lines; a namespace exists only through a type
namespace LotteryData
{
    internal static class LotteryDataNamespace
    {
    }
}
