/*
 * Stateless combat-number helpers: linear level scaling of stats, damage after defense and a
 * percentage reduction, and a step-limited approach toward a target.
 */
using UnityEngine;

public class LTool
{
    public static int GetHpByLevel(int _hp, int _level)
    {
        return _hp * _level;
    }

    public static int GetAttackByLevel(int _attack, int _level)
    {
        return _attack * _level;
    }

    public static int GetDefByLevel(int _def, int _level)
    {
        return _def * _level;
    }

    public static int GetCritByLevel(int _crit, int _level)
    {
        return _crit + 3 * _level;
    }

    public static int GetHurt(int attack, int def, int hurtmiss)
    {
        if (def > attack)
        {
            return 0;
        }

        // Integer math runs before flooring. Example: attack 100, def 40, hurtmiss 25 gives 60 *
        // 75 / 100 = 45.
        return Mathf.FloorToInt((attack - def) * (100 - hurtmiss) / 100);
    }

    public static int GetSkillHurt(int attack, float per)
    {
        return Mathf.FloorToInt(attack * per);
    }

    /// <summary>
    /// Moves from toward to by at most t without overshooting. Example: from 0, to 10, t 3 gives 3.
    /// </summary>
    public static float Lerp(float from, float to, float t)
    {
        if (from > to)
        {
            from = Mathf.Max(from - t, to);
        }
        else if (from < to)
        {
            from = Mathf.Min(from + t, to);
        }

        return from;
    }
}
