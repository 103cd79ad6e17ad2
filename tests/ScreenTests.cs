/*
 * Opens screens through their controllers or through taps on GameHost, advances frames with Run,
 * and reads labels and views by path under the UI root. The tests cover the story's line order and
 * its close callback, the hero and prop popups, the diamond mall's pay call, and a
 * LotteryGetCardMono that calls its delegates on each frame while it is registered with
 * SceneScriptManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Screens opened through their controllers on the engine stand-in, and tapped.</summary>
public class ScreenTests : GameHost
{
    [Fact]
    public void TheStoryShowsItsLinesInTurnAndCallsBackWhenItCloses()
    {
        int calls = 0;
        // The callback counts how many times the story closes; it must run exactly once, after the
        // last line.
        StoryController.getInstance().SetStoryId(101000, () => calls++);
        StoryController.getInstance().InitUI();
        // The story advances for one second before its first name label is read.
        Run(1f);
        Assert.Equal("魔王", Text("storyui", "content/CB/content/Name"));
        Tap("storyui", "content/CB/content/Next");
        Assert.Equal("哈哈哈,你终于来了!", Text("storyui", "content/CB/content/Label"));
        Tap("storyui", "content/CB/content/Next");
        Assert.Equal("勇者", Text("storyui", "content/CB/content/Name"));
        // Two more seconds pass before the last tap, and after one further second the view is gone
        // and the callback has run once.
        Run(2f);
        Tap("storyui", "content/CB/content/Next");
        Run(1f);
        Assert.Null(View("storyui"));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void TheHeroPopupShowsTheHeroAndItsUnloadButtonTakesItOffTheFormation()
    {
        NpcObject hero = ServiceManager.AddNPC(3000016);
        // The value 2 marks the hero as being in the formation, so unload has an effect the test
        // can check.
        hero.isFormation = 2;
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(hero.npcId);
        HeroDetailController.getInstance().SetType((int)HERODETAILTYPE.HERODETAIL_FORMATION_LIST);
        HeroDetailController.getInstance().SetData(hero);
        HeroDetailController.getInstance().InitUi();
        Assert.Equal(data.name, Text("herodetailui", "content/CC/content/carditem/name"));
        // The attack label must equal the role's computed attack written as a plain integer.
        Assert.Equal(Role.GetHeroAttack(hero).ToString(), Text("herodetailui", "content/CC/content/prop/attack/num"));
        Tap("herodetailui", "content/CC/content/btn/unload");
        Assert.Null(View("herodetailui"));
        Assert.DoesNotContain(hero, Role.GetFormationNpc());
    }

    [Fact]
    public void ThePropPopupNamesCoinsAndItsMaskClosesIt()
    {
        PropDetailController.getInstance().SetType(EnumPropState.GOLD);
        PropDetailController.getInstance().SetData(500);
        PropDetailController.getInstance().InitUi();
        // The name label carries ×500, the amount passed to SetData.
        Assert.Equal("金币×500", Text("itemdetailui", "content/CC/name"));
        Tap("itemdetailui", "mask");
        Assert.Null(View("itemdetailui"));
    }

    [Fact]
    public void TheDiamondMallListsItsGoodsAndAnUnpaidPurchaseGrantsNothing()
    {
        // The plus button beside the diamonds in the main city opens the mall.
        Tap("uimaincity", "content/CT/content/diamondsitems/addsz");
        Assert.Equal("60", Text("diamondshopui", "content/CC/content/ItemList/uiGrid/0/num"));
        Assert.Equal("1280", Text("diamondshopui", "content/CC/content/ItemList/uiGrid/3/num"));
        int gold = Role.GetGold();
        // The second good only sends a pay call for the 300 product; since no payment comes back,
        // gold stays unchanged.
        Tap("diamondshopui", "content/CC/content/ItemList/uiGrid/1/btn");
        Assert.Equal("DXIGame.Pay Gold_300", SdkStandIn.Calls[SdkStandIn.Calls.Count - 1]);
        Assert.Equal(gold, Role.GetGold());
        Tap("diamondshopui", "content/CC/content/btn/closebtn");
        Assert.Null(View("diamondshopui"));
    }

    [Fact]
    public void TheCardMonoCallsItsDelegatesEachFrameUntilTheyAreRemoved()
    {
        int calls = 0;
        VoidDelegate count = () => calls++;
        // Once registered, the mono calls every delegate it holds on each Run(0f) frame; after
        // DelDelegate the count stays at 2.
        LotteryGetCardMono mono = new LotteryGetCardMono();
        mono.ClassName = "LotteryGetCardMono";
        mono.SetDelegate(count);
        SceneScriptManager.Reg(mono);
        Run(0f);
        Run(0f);
        Assert.Equal(2, calls);
        mono.DelDelegate(count);
        Run(0f);
        Assert.Equal(2, calls);
        // The mono is unregistered so that it does not keep running after this test.
        SceneScriptManager.UnReg(mono);
    }
}
