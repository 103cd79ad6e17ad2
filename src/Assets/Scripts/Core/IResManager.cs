using UnityEngine;

public class IResManager
{
    // true: each config class reads its own file through Resources.Load (mDebugPath);
    // false: ConfigManager hands every config class its text (Data).
    public static bool ResDebug = false;
}
