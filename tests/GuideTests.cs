/*
 * Plays a new player's guide, from naming through both guide fights, checking the guide step, the
 * mission record and the saved guide rows. StartGuideFight enters chapter 1's first level from the
 * level select and waits until the fight window and the main hero exist.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A new player, named, from the main city: the guide's two fights as the level select starts them.</summary>
public class GuideTests : GameHost
{
    static void StartGuideFight()
    {
        FightTests.OpenCarbon();
        Tap("gamelevelsui", "content/CC/normal/1/levels/1");
        Tap("teamformationui", "content/fight");
        RunUntil(() => View("fightui") != null && FightManager.GetInstance().GetMainHero() != null);
    }

    [Fact]
    public void TheFirstGuideFightBringsItsWavesAndLeadsBackToTheCityTheSecondSettlesAndEndsTheGuide()
    {
        // A new player enters with the name window open, so a random name is drawn and confirmed
        // first.
        Tap("randomnameui", "content/CC/content/randombtn/bg");
        Tap("randomnameui", "content/CC/content/btn");
        UserGuideController guide = UserGuideController.getInstance();
        int coin = Role.GetCoin();
        StartGuideFight();
        Assert.Equal(1, guide.GetStep());
        Assert.Equal("", Text("fightui", "time"));
        FightTests.PlayUntil(() => FightManager.GetInstance().GetEnemyModels().Count > 0);

        // The first fight ends back in the city with no coins, the mission record at chapter 1
        // section 1 and the guide still at step 1.
        FightTests.PlayUntil(() => View("uimaincity") != null);
        Assert.Equal(coin, Role.GetCoin());
        Assert.Equal(new List<int> { 1, 1 }, Role.GetMissionChapterSection(0));
        Assert.Equal(1, guide.GetStep());

        StartGuideFight();
        Assert.Equal(2, guide.GetStep());
        FightTests.PlayUntil(() => View("settleui") != null);
        Assert.True(guide.CheckOver());
        Assert.Equal(new List<int> { 1, 2 }, Role.GetMissionChapterSection(0));
        // Run(0.1f) lets the save happen before every stored guide row is checked for ispass 1.
        Run(0.1f);
        Assert.All(DBUserInfoManager.GetUserGuides(), saved => Assert.Equal(1, saved.ispass));
    }
}
