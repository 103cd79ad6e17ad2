//属性表: 属性序号 -> 名字和类型 (类型同 CProperty 的 EPROPERTY_*)
//游戏的代码里没有用到任何属性名, 表里只有每种能从流中读出的类型各一个属性
public class CPropertyTable
{
    private const int INVALID_PROP_INDEX = -1;

    private static readonly string[] s_Names = { "char", "short", "int", "float", "string", "long", "double" };
    /// <summary>
    /// Parallel to s_Names by index: the type codes skip 4, so index 4 ("string") gives type 5 and
    /// index 6 ("double") gives 7.
    /// </summary>
    private static readonly int[] s_Types = { 0, 1, 2, 3, 5, 6, 7 };

    public static int GetType(int nIndex)
    {
        // A negative or too-large index yields -1, which s_Types never holds, so callers can test
        // for it.
        if (nIndex < 0 || nIndex >= s_Types.Length)
        {
            return INVALID_PROP_INDEX;
        }
        return s_Types[nIndex];
    }

    public static string GetName(int nIndex)
    {
        if (nIndex < 0 || nIndex >= s_Names.Length)
        {
            return null;
        }
        return s_Names[nIndex];
    }

    public static int FindIndex(string name)
    {
        return System.Array.IndexOf(s_Names, name);
    }
}
