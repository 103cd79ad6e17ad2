/*
 * Splits an integer into seven decimal digit strings for sprite-based number display, with index 0
 * holding the units digit.
 */
using UnityEngine;

/// <summary>
/// 拆分3号字体，让数值显示
/// </summary>
public class LabelHelp
{


    public static NumHelp ParseNum(int num)
    {
        NumHelp realhelp = new NumHelp();
        realhelp.num = num;

        // The top slot is not capped, so 12345678 puts "12" in nums[6]. Mathf.Abs drops the sign
        // of every digit, so -42 yields "4" and "2".
        realhelp.nums[6] = Mathf.Abs(num / 1000000).ToString();
        num = num % 1000000;
        realhelp.nums[5] = Mathf.Abs(num / 100000).ToString();
        num = num % 100000;
        realhelp.nums[4] = Mathf.Abs(num / 10000).ToString();
        num = num % 10000;
        realhelp.nums[3] = Mathf.Abs(num / 1000).ToString();
        num = num % 1000;
        realhelp.nums[2] = Mathf.Abs(num / 100).ToString();
        num = num % 100;
        realhelp.nums[1] = Mathf.Abs(num / 10).ToString();
        num = num % 10;
        realhelp.nums[0] = Mathf.Abs(num / 1).ToString();

        return realhelp;
    }
	
}

public class NumHelp
{
    public int num;
    public string[] nums = new string[7];
}
