/*
 * Runs label fights end to end for a returning player whose mission record unlocks the label
 * entry. StartLabel enters from the city's button and waits for the fight. LoseByDeath forces a
 * loss through the relive screen. The tests then read the settle screen and check coins, points,
 * rounds, pass time and tries, often again after a restart to prove they were saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A returning player who has reached chapter 2 section 3: the label fight from the main city's button, its rounds and
/// magic points, its settle screen and the save.
/// </summary>
public class LabelTests : GameHost
{
    const string Settle = "settlelabelui";

    public LabelTests()
    {
        // Return first, so the guide fights are marked played; then the mission updates for
        // chapter 1 sections 1 to 4 and chapter 2 sections 1 and 2 open the label entry, which is
        // locked before chapter 2 section 3.
        Return();
        for (int section = 1; section <= 4; section++)
        {
            Role.UpdateMission(0, 1, section, 3);
        }
        Role.UpdateMission(0, 2, 1, 3);
        Role.UpdateMission(0, 2, 2, 3);
    }

    static FightManager Fight
    {
        get { return FightManager.GetInstance(); }
    }

    static void StartLabel()
    {
        Tap("uimaincity", "content/LB/content/items05/pic");
        Tap("labelentryui", "content/start");
        RunUntil(() => View("fightui") != null && Fight.GetMainHero() != null);
    }

    /// <summary>Standing until the enemies kill the hero (left at 1 hp, so before the round's time runs out), the unpaid
    /// relive screen: the fight lost.</summary>
    static void LoseByDeath()
    {
        // At 1 hp the first hit kills, before the round timer runs out.
        Fight.GetMainHero().currentHp = 1;
        foreach (int suit in ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId())
        {
            Role.SetAstrictshop(suit.ToString());
        }
        FightTests.StandUntil(() => View("reliveui2") != null);
        // Ten taps on btnok with nothing marked paid; the fight still ends lost and brings the
        // settle screen, and Run(5f) lets its labels fill in.
        for (int i = 0; i < 10; i++)
        {
            Tap("reliveui2", "content/CC/content/btnok");
        }
        RunUntil(() => View(Settle) != null);
        Run(5f);
    }

    [Fact]
    public void TheLabelFightFromTheCityPlaysItsRoundsSettlesSavesTheRankAndTheCityReopensItsEntry()
    {
        int coin = Role.GetCoin();
        StartLabel();
        // The fight runs in the FightLabel scene and uses one of the day's tries, leaving 2; round
        // 1 brings 2 enemies and a magic point.
        Assert.Equal("FightLabel", Application.loadedLevelName);
        Assert.Equal(2, Role.GetLabLeftCount());
        Assert.Equal(2, Fight.GetEnemyModels().Count);
        Assert.NotNull(Fight.GetContainer().FindChild("point(Clone)"));

        // Playing through ends after 3 rounds with 400 coins and 40 points.
        FightTests.PlayUntil(() => View(Settle) != null);
        Run(5f);
        Assert.Equal("通过轮数：3", Text(Settle, "content/CC/panel/LabelRound"));
        Assert.Equal("通关时间：" + IHelp.GetTimeFormal(Role.GetPassTime()), Text(Settle, "content/CC/panel/LabelTime"));
        Assert.Equal("X400", Text(Settle, "content/CC/panel/coins/LabelCoin"));
        Assert.Equal("40", Text(Settle, "content/CC/panel/points/num"));
        Assert.Equal("40", Text(Settle, "content/CC/mypoints/num"));
        Assert.Equal("2", Text(Settle, "content/CC/counts/num"));
        Assert.True(FightTests.Active(Settle, "content/CC/panel/effect1"));
        // The shop and rank windows open over the settle screen, which stays open for the next
        // taps.
        Tap(Settle, "content/CC/btnshop");
        Assert.NotNull(View("integralshopui"));
        Tap(Settle, "content/CC/btnrank");
        Assert.NotNull(View("integralrankui"));

        // Closing returns to the label entry; after a restart coins, points, rounds and pass time
        // match the settle screen, and the try count is still 2.
        Tap(Settle, "top/close");
        RunUntil(() => View("labelentryui") != null);
        int time = Role.GetPassTime();
        Restart();
        Assert.Equal(coin + 400, Role.GetCoin());
        Assert.Equal(40, Role.GetLabPoint());
        Assert.Equal(3, Role.GetPassNum());
        Assert.Equal(time, Role.GetPassTime());
        Assert.Equal(2, Role.GetLabLeftCount());
    }

    [Fact]
    public void AClearedRoundResetsTheTimerAndBringsTheNextAfterItsDelay()
    {
        StartLabel();
        // Clearing round 1 resets the round timer: 2 s later it reads 00:57 with no enemies yet,
        // and the next round then brings 3.
        FightTests.PlayUntil(() => Fight.GetEnemyModels().Count == 0);
        Run(2f);
        Assert.Empty(Fight.GetEnemyModels());
        Assert.Equal("00:57", Text("fightui", "time"));
        RunUntil(() => Fight.GetEnemyModels().Count > 0);
        Assert.Equal(3, Fight.GetEnemyModels().Count);
    }

    [Fact]
    public void ALostLabelFightRewardsTheRoundsPassedAndNoneWhenNoRoundIsPassed()
    {
        int coin = Role.GetCoin();
        StartLabel();
        FightTests.PlayUntil(() => Fight.GetEnemyModels().Count == 0);
        // One round passed and then lost: effect2 instead of effect1, 100 coins and 10 points.
        LoseByDeath();
        Assert.True(FightTests.Active(Settle, "content/CC/panel/effect2"));
        Assert.Equal("通过轮数：1", Text(Settle, "content/CC/panel/LabelRound"));
        Assert.Equal("X100", Text(Settle, "content/CC/panel/coins/LabelCoin"));
        Assert.Equal(coin + 100, Role.GetCoin());
        Assert.Equal(10, Role.GetLabPoint());
        Assert.Equal(1, Role.GetPassNum());

        // Again with no round passed shows X0, and points and rounds stay at 10 and 1, so a
        // zero-round loss saves nothing.
        Tap(Settle, "content/CC/btnagain");
        RunUntil(() => View("fightui") != null && Fight.GetMainHero() != null);
        LoseByDeath();
        Assert.Equal("通过轮数：0", Text(Settle, "content/CC/panel/LabelRound"));
        Assert.Equal("X0", Text(Settle, "content/CC/panel/coins/LabelCoin"));
        Assert.Equal(10, Role.GetLabPoint());
        Assert.Equal(1, Role.GetPassNum());
    }

    [Fact]
    public void AgainStartsAnotherLabelFightWhileTheDaysTriesLastThenOnlyHints()
    {
        StartLabel();
        LoseByDeath();
        Assert.Equal("2", Text(Settle, "content/CC/counts/num"));
        // Count 3 leaves no tries, so Again only hints and the scene stays FightLabel; count 2
        // leaves one, which the new fight uses, giving 0.
        Role.SetLabCount(3);
        Tap(Settle, "content/CC/btnagain");
        Assert.Contains(TextItemManager.getInstance().GetText("guidelab_counthavenone"), ShopTests.ShopHint());
        Assert.Equal("FightLabel", Application.loadedLevelName);

        Role.SetLabCount(2);
        Tap(Settle, "content/CC/btnagain");
        RunUntil(() => View("fightui") != null && Fight.GetMainHero() != null);
        Assert.Equal(0, Role.GetLabLeftCount());
        Assert.Equal(2, Fight.GetEnemyModels().Count);
    }

    [Fact]
    public void TheHeroSteppingOnAMagicPointCastsOneOfItsSkillsAndThePointGoes()
    {
        StartLabel();
        Transform point = Fight.GetContainer().FindChild("point(Clone)");
        // Moving the hero onto the point triggers it within 0.2 s; the point is removed and one of
        // three skill effects appears 0.5 s later.
        Fight.GetMainHero().GetModel().transform.position = point.position;
        Run(0.2f);
        Assert.Null(Fight.GetContainer().FindChild("point(Clone)"));
        Run(0.5f);
        // 5000001 comes as a card falling from above (4000000), the others with their effects
        List<string> effects = new List<string> { "4000000(Clone)", "5000002(Clone)", "5000003(Clone)" };
        Assert.Contains(effects, name => Fight.GetContainer().FindChild(name) != null);
    }

    [Fact]
    public void TheHealingSkillHealsTheHeroByItsShareOfMaxHpAndEndsAfterItsLastFrame()
    {
        StartLabel();
        IFightModel hero = Fight.GetMainHero();
        hero.currentHp = 1;
        // Skill 5000003 heals a floored 20% of max hp plus 100: with maxHp 1000 a hero at 1 hp
        // ends at 1 + 300 = 301; its effect object is gone 1 s later.
        FightSkillManager.GetInstance().PlaySkill(5000003, hero);
        Run(0.7f);
        Assert.Equal(1 + Mathf.FloorToInt(hero.maxHp * 0.2f + 100), hero.currentHp);
        Assert.NotNull(Fight.GetContainer().FindChild("5000003(Clone)"));
        Run(1f);
        Assert.Null(Fight.GetContainer().FindChild("5000003(Clone)"));
    }

    [Fact]
    public void AHerosUpgradeOnTheSettleScreenCostsItsCoinsAndFromLevelFiveOffersTheMaxLevelOnce()
    {
        StartLabel();
        LoseByDeath();
        NpcObject hero = Role.GetFormationNpc()[0];
        // AddCoin adds the difference, leaving exactly 2000 coins.
        Role.AddCoin(2000 - Role.GetCoin());
        // Level 1 to 2 costs 120 coins, and the label then shows the next level, 3.
        Tap(Settle, "content/CC/update1/btnupdate");
        Assert.Equal(2, hero.level);
        Assert.Equal(2000 - 120, Role.GetCoin());
        Assert.Equal("3", Text(Settle, "content/CC/update1/level2"));

        // From level 5 the upgrade tap first offers the max level: buy records the Hero_Max pay
        // call, closes the offer and leaves level 5; the next tap upgrades normally for 1000
        // coins.
        hero.level = 5;
        Tap(Settle, "content/CC/update1/btnupdate");
        Tap("maxupgradeui", "buy");
        Assert.Contains("DXIGame.Pay Hero_Max", SdkStandIn.Calls);
        Assert.Null(View("maxupgradeui"));
        Assert.Equal(5, hero.level);
        Tap(Settle, "content/CC/update1/btnupdate");
        Assert.Equal(6, hero.level);
        Assert.Equal(2000 - 120 - 1000, Role.GetCoin());

        // green version 2 pays for a coin shortage: the paid answer reaches the settle screen, which grants the coins
        SdkStandIn.MarkPaid("Coin_300000");
        LHelp.GreenVersionNotGoldCase(GreenVersions.RENBENEX);
        // 2000 - 120 - 1000 = 880, plus 300000 gives 300880; the restart then checks level 6 was
        // saved.
        Assert.Equal(2000 - 120 - 1000 + 300000, Role.GetCoin());
        Restart();
        Assert.Equal(6, Role.GetFormationNpc()[0].level);
    }
}
