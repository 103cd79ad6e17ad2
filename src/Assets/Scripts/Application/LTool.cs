using UnityEngine;

public class LTool
{
    public static int GetHpByLevel(int _hp, int _level)
    {
        int hp = _hp * _level;
        return hp;
    }

    public static int GetAttackByLevel(int _attack, int _level)
    {
        int attack = _attack * _level;
        return attack;
    }

    public static int GetDefByLevel(int _def, int _level)
    {
        int def = _def * _level;
        return def;
    }

    public static int GetCritByLevel(int _crit, int _level)
    {
        int crit = _crit + 3 * _level;
        return crit;
    }

    public static int GetHurt(int attack, int def, int hurtmiss)
    {
        if (def > attack)
        {
            return 0;
        }

        int low = Mathf.FloorToInt((attack - def) * (100 - hurtmiss) / 100);

        return low;
    }

    public static int GetSkillHurt(int attack, float per)
    {
        int hurt = Mathf.FloorToInt(attack * per);

        return hurt;
    }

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
