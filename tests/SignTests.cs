/*
 * Tests of the daily sign-in screen: each test seeds the role's sign-in state and VIP level, calls
 * SigninController.getInstance().InitUI(), then checks the rewards granted, the saved sign data,
 * the streak number and the popups. SignedBefore builds a streak from weekday names counted back
 * from today, so every test depends on the local clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The daily sign-in's rules: its rewards by VIP column, its streak and its reward icons' popups.</summary>
public class SignTests : GameHost
{
    /// <summary>
    /// Rows are numbered by day and each row's content children by VIP column, so Grid +
    /// "1/content/2/off" is day 1, column 2.
    /// </summary>
    const string Grid = "content/CC/content/ItemList/uiGrid/";

    /// <summary>
    /// Weekday(0) is today's name and Weekday(1) is yesterday's; these names are the form the
    /// role's first and last sign are stored in.
    /// </summary>
    static string Weekday(int daysAgo)
    {
        return DateTime.Now.AddDays(-daysAgo).DayOfWeek.ToString();
    }


    /// <summary>The player signed the days before today in a row, starting that many days ago, VIP 0.</summary>
    static void SignedBefore(int days)
    {
        Role.SetFirstSign(Weekday(days));
        Role.SetLastSign(Weekday(1));
        Role.SetContinueSign(days);
        // Each earlier day is marked in column 0 only, so SignedBefore(2) leaves the sign list as
        // "1-0","2-0".
        for (int day = 1; day <= days; day++)
        {
            Role.MarkSign(day + "-0");
        }
    }

    [Fact]
    public void SigningGrantsTodaysVipColumnsOnceWithTheirEffectsInTurnAndSavesThem()
    {
        Role.SetVip(2);
        int coin = Role.GetCoin();
        int gold = Role.GetGold();
        // At VIP 2 the first sign grants day 1's columns 0 to 2 in one go, which the asserts
        // expect as 5000 coins and 10 gold in total.
        SigninController.getInstance().InitUI();
        Assert.Equal("1", Text("signinui", "content/CC/content/bg/bg/Sprite5/num"));
        Assert.Equal(coin + 5000, Role.GetCoin());
        Assert.Equal(gold + 10, Role.GetGold());
        Assert.True(Node("signinui", Grid + "1/content/2/off").activeSelf);
        Assert.False(Node("signinui", Grid + "1/content/3/off").activeSelf);
        // The reward hints arrive spaced in time: one by 0.6 s, then all three by 1.8 s.
        Run(0.6f);
        Assert.Equal(new[] { "获得金币" }, Hints());
        Run(1.2f);
        Assert.Equal(new[] { "获得金币", "获得金币", "获得钻石" }, Hints());
        Assert.True(Node("signinui", "content/CC/Effect").GetComponent<ParticleSystem>().isPlaying);
        UserInfo info = DBUserInfoManager.GetUserInfo(Role.userid);
        Assert.Equal("1-0,1-1,1-2", info.sign);
        Assert.Equal(Weekday(0), info.lastsign);
        Assert.Equal(coin + 5000, info.coin);

        // Closing and reopening on the same day must grant nothing again, so the coin total is
        // unchanged and no hint appears.
        Tap("signinui", "content/CC/content/bg/bg/close");
        Assert.Null(View("signinui"));
        Run(2f);
        SigninController.getInstance().InitUI();
        Run(1f);
        Assert.Equal(coin + 5000, Role.GetCoin());
        Assert.Empty(Hints());

        // a VIP level reached during the day opens its column of today's row
        UIManager.CloseUI(UIInfo.SignUI);
        // Raising VIP the same day grants only the newly opened column: another 5000 coins, saved
        // as "1-3".
        Role.SetVip(3);
        SigninController.getInstance().InitUI();
        Assert.Equal(coin + 10000, Role.GetCoin());
        Assert.Equal("1-3", Role.GetSign()[3]);
    }

    [Fact]
    public void TheDayAfterASignTheStreakGrowsAndTheNextRowIsGranted()
    {
        SignedBefore(1);
        int gold = Role.GetGold();
        SigninController.getInstance().InitUI();
        Assert.Equal("2", Text("signinui", "content/CC/content/bg/bg/Sprite5/num"));
        Assert.Equal(gold + 10, Role.GetGold());
        Assert.Equal(new[] { "1-0", "2-0" }, Role.GetSign());
        Run(0.6f);
        // Seven rows give six scroll steps, so day 2 (row index 1) puts the bar at 1/6.
        Assert.Equal(1f / 6f, Node("signinui", "content/CC/content/dropdown").GetComponent<UIScrollBar>().value, 3);
    }

    [Fact]
    public void TheSeventhDayGrantsItemsDiamondsAndThePartnerAndShowsTheirFrames()
    {
        SignedBefore(6);
        Role.SetVip(4);
        int gold = Role.GetGold();
        int stones = Role.GetItemNum(4006);
        // Day 7 at VIP 4 is expected to add 150 gold, five of item 4006, one 4005 and the partner
        // 4000007.
        SigninController.getInstance().InitUI();
        Assert.Equal(gold + 150, Role.GetGold());
        Assert.Equal(stones + 5, Role.GetItemNum(4006));
        Assert.Equal(1, Role.GetItemNum(4005));
        Assert.True(Role.HasOcc(4000007));
        Assert.Equal("1", Text("signinui", "content/CC/content/final/num"));
        string partnerFrame = LHelp.GetFrameSpriteNameByQuality(5);
        Assert.Equal(partnerFrame, Node("signinui", "content/CC/content/final/kuang").GetComponent<UISprite>().spriteName);
        Assert.Equal(partnerFrame, Node("signinui", Grid + "7/content/4/on/kuang").GetComponent<UISprite>().spriteName);
        // kuang1 is hidden on the opening that grants the reward and shown when the screen is
        // reopened.
        Assert.False(Node("signinui", "content/CC/content/final/kuang1").activeSelf);
        UIManager.CloseUI(UIInfo.SignUI);
        Run(0f);
        SigninController.getInstance().InitUI();
        Assert.True(Node("signinui", "content/CC/content/final/kuang1").activeSelf);
    }

    [Fact]
    public void ABreakRestartsTheStreakAtDayOneAndGrantsItAgain()
    {
        SignedBefore(2);
        // Moving the last sign back to two days ago leaves yesterday unsigned, so the streak
        // breaks. Today then counts as day 1 again: the sign list is reset to "1-0", the first
        // sign moves to today and 2000 coins are granted at VIP 0.
        Role.SetLastSign(Weekday(2));
        int coin = Role.GetCoin();
        SigninController.getInstance().InitUI();
        Assert.Equal("1", Text("signinui", "content/CC/content/bg/bg/Sprite5/num"));
        Assert.Equal(coin + 2000, Role.GetCoin());
        Assert.Equal(new[] { "1-0" }, Role.GetSign());
        Assert.Equal(Weekday(0), DBUserInfoManager.GetUserInfo(Role.userid).firstsign);
    }

    [Fact]
    public void AfterAWeekInARowTheNextWeekStartsAtDayOneAgain()
    {
        // After a full seven-day run, the next sign wraps to day 1 of a new week.
        SignedBefore(7);
        int coin = Role.GetCoin();
        SigninController.getInstance().InitUI();
        Assert.Equal(coin + 2000, Role.GetCoin());
        Assert.Equal(new[] { "1-0" }, Role.GetSign());
        Assert.True(Node("signinui", Grid + "1/content/0/off").activeSelf);
    }

    [Fact]
    public void TheRewardIconsOpenTheirDetailPopups()
    {
        Role.SetVip(4);
        SigninController.getInstance().InitUI();
        Tap("signinui", "content/CC/content/final/kuang");
        Assert.Equal("火龙伙伴", Text("itemdetailui", "content/CC/name"));
        // Tapping the popup's mask closes it before the next icon is tapped.
        Tap("itemdetailui", "mask");
        Tap("signinui", Grid + "1/content/0/on/diceng");
        Assert.Equal("金币×2000", Text("itemdetailui", "content/CC/name"));
        Tap("itemdetailui", "mask");
        Tap("signinui", Grid + "1/content/2/on/diceng");
        Assert.Equal("钻石×10", Text("itemdetailui", "content/CC/name"));
        Tap("itemdetailui", "mask");
        Tap("signinui", Grid + "2/content/2/on/diceng");
        Assert.Equal("初级经验药水", Text("itemdetailui", "content/CC/name"));
    }
}
