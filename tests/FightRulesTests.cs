using UnityEngine;
using Xunit;

public class FightRulesTests
{
    [Fact]
    public void ParseNumSplitsANumberIntoItsDigitsLowestFirst()
    {
        NumHelp help = LabelHelp.ParseNum(1204053);

        Assert.Equal(1204053, help.num);
        // Worked number: 1204053 gives 3, 5, 0, 4, 0, 2, 1.
        Assert.Equal(new[] { "3", "5", "0", "4", "0", "2", "1" }, help.nums);
    }

    [Fact]
    public void HurtIsAttackLessDefenceLessTheMissShareAndNothingWhenDefenceIsAboveAttack()
    {
        // 150 − 100 = 50, less 20 of every 100 of it, gives 40.
        Assert.Equal(40, LTool.GetHurt(150, 100, 20));
        Assert.Equal(0, LTool.GetHurt(100, 150, 0));
    }

    [Fact]
    public void LevelScalesHpAttackDefenceAndCrit()
    {
        Assert.Equal(300, LTool.GetHpByLevel(100, 3));
        Assert.Equal(60, LTool.GetAttackByLevel(20, 3));
        Assert.Equal(30, LTool.GetDefByLevel(10, 3));
        Assert.Equal(14, LTool.GetCritByLevel(5, 3));
        // 25 × 0.5 = 12.5, and the result is 12.
        Assert.Equal(12, LTool.GetSkillHurt(25, 0.5f));
    }

    [Fact]
    public void LerpStepsTowardTheTarget()
    {
        // A step of 2 from 5 toward 1 lands on 3; a value already at the target stays.
        Assert.Equal(3f, LTool.Lerp(5f, 1f, 2f));
        Assert.Equal(7f, LTool.Lerp(5f, 9f, 2f));
        Assert.Equal(4f, LTool.Lerp(4f, 4f, 2f));
    }

    [Fact]
    public void AStarPlaysItsEffectAtTheDangerTimeAndGoesOutAtTheOverTime()
    {
        GameObject root = new GameObject("star");
        TweenPosition tween = root.AddComponent<TweenPosition>();
        tween.enabled = false;
        FightStar star = FightStar.CreatStar(root.transform, 30, 60);

        // 90 is above both the danger time 60 and the over time 30, so nothing changes yet.
        star.SetTime(90);
        Assert.False(tween.enabled);
        star.SetTime(60);
        Assert.True(tween.enabled);
        Assert.True(root.activeSelf);
        star.SetTime(30);
        Assert.False(root.activeSelf);
        Assert.False(star.Alive());
    }
}
