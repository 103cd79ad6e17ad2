/*
 * Checks the main city after entering from login: the player panel, naming, sign-in, every city
 * button, the online chest, the hero carousel, the game menu, the notice and quitting. Tests start
 * as a new player from the GameHost constructor. Return and Restart turn a test into a returning
 * player or a fresh process on the same save. CloseAllButTheCity closes each open window whose
 * path doesn't end with uimaincity, then runs 0.1 s so the closes take effect. This keeps View and
 * Hints from seeing windows a test didn't open.
 */
using System;
using System.Collections.Generic;
using LSharpDLL;
using UnityEngine;
using Xunit;

/// <summary>The main city and the screens it opens, from the start: a new player, then a returning one.</summary>
public class MainCityTests : GameHost
{
    const string City = "content/";

    static void CloseAllButTheCity()
    {
        foreach (string path in UIManager.GetOpenPaths())
        {
            if (!path.EndsWith("uimaincity"))
            {
                UIManager.CloseUI(path);
            }
        }
        Run(0.1f);
    }

    [Fact]
    public void TheCityShowsThePlayerAndItsLabelsFollowTheChanges()
    {
        // The leader's config row gives the quality frame and icon the top-left panel must show;
        // no VIP sprite shows before a VIP level.
        HeroData leader = ConfigManager.Instance.HeroConfigClass.GetHeroData(Role.GetMainHeroNpc().npcId);
        Assert.Equal(Role.GetUserPower().ToString(), Text("uimaincity", City + "LT/content/hero/herofighting/label"));
        Assert.Equal(LHelp.GetFrameSpriteNameByQuality(leader.quality), Node("uimaincity", City + "LT/content/hero/kuangpic").GetComponent<UISprite>().spriteName);
        Assert.Equal(leader.icon, Node("uimaincity", City + "LT/content/hero/rolepic").GetComponent<AsynTexture>().path);
        Assert.False(Node("uimaincity", City + "LT/content/hero/heroname/vip").activeSelf);

        // After coins, diamonds, VIP and the formation change, the labels must follow without
        // reopening the city; power is read again after the changes.
        Role.AddCoin(1500);
        Role.AddGold(20);
        Role.SetVip(2);
        NpcObject first = ServiceManager.AddNPC(3000016);
        NpcObject second = ServiceManager.AddNPC(3000017);
        // The two new heroes get formation values 2 and 3, then SetHeroFormationOff takes the
        // first out again.
        first.isFormation = 2;
        second.isFormation = 3;
        Role.SetHeroFormationOff(first);
        Assert.Equal(IHelp.GetNumFormat(Role.GetCoin()), Text("uimaincity", City + "CT/content/golditems/txt"));
        Assert.Equal(IHelp.GetNumFormat(Role.GetGold()), Text("uimaincity", City + "CT/content/diamondsitems/txt"));
        Assert.Equal("vip2", Node("uimaincity", City + "LT/content/hero/heroname/vip").GetComponent<UISprite>().spriteName);
        Assert.True(Node("uimaincity", City + "LT/content/hero/heroname/vip").activeSelf);
        Assert.Equal(Role.GetUserPower().ToString(), Text("uimaincity", City + "LT/content/hero/herofighting/label"));
    }

    [Fact]
    public void ANewPlayerNamesThemselvesAndTheNameStaysAfterARestart()
    {
        // A new player enters with an empty name and the name window showing its placeholder;
        // confirming the placeholder keeps the window open.
        Assert.Equal("", Text("uimaincity", City + "LT/content/hero/heroname/label"));
        Assert.Equal("请输入名字", Text("randomnameui", "content/CC/content/Name"));
        Tap("randomnameui", "content/CC/content/btn");
        Assert.NotNull(View("randomnameui"));
        Tap("randomnameui", "content/CC/content/randombtn/bg");
        string name = Text("randomnameui", "content/CC/content/Name");
        // A drawn name begins with one of the ten listed characters.
        Assert.Contains(name.Substring(0, 1), "李王张刘陈杨赵黄周吴");
        Tap("randomnameui", "content/CC/content/btn");
        Assert.Null(View("randomnameui"));
        Assert.Equal(name, Text("uimaincity", City + "LT/content/hero/heroname/label"));
        // Once named, the first-fight guide check passes; after a restart the name stays and the
        // window doesn't return.
        Assert.True(UserGuideController.getInstance().StartCheckFirstFight());

        Restart();
        Assert.Equal(name, Text("uimaincity", City + "LT/content/hero/heroname/label"));
        Assert.Null(View("randomnameui"));
    }

    [Fact]
    public void AReturningPlayerGetsTheSignInOnceADayAndFromItsButton()
    {
        int coin = Role.GetCoin();
        // Return's restart shows sign-in, grants 2000 coins and stores today's weekday name under
        // signdata; the next restart on the same day shows no sign-in.
        Return();
        Assert.NotNull(View("signinui"));
        Assert.Equal(coin + 2000, Role.GetCoin());
        Assert.Equal(DateTime.Now.DayOfWeek.ToString(), PlayerPrefs.GetString("signdata", ""));

        Restart();
        Assert.Null(View("signinui"));
        Assert.Equal(coin + 2000, Role.GetCoin());
        // RC items01 opens sign-in again but grants nothing more.
        Tap("uimaincity", City + "RC/content/items01/pic");
        Assert.NotNull(View("signinui"));
        Assert.Equal(coin + 2000, Role.GetCoin());
    }

    [Fact]
    public void EveryButtonOpensItsScreenOrAnswersWithItsHint()
    {
        CloseAllButTheCity();
        // Each row pairs a city button path with the window it must open; rows run in order, each
        // from a city with every other window closed.
        string[,] buttons =
        {
            { "RB/content/items02", "gamelevelsui" },
            { "LB/content/items01/pic", "backpackui" },
            { "LC/content/items03/pic", "shopui" },
            { "RT/content/items02/setup", "adjustmentsui" },
            { "RC/content/items01/pic", "signinui" },
            { "CT/content/golditems/addsz", "goldshopui" },
            { "CT/content/diamondsitems/addsz", "diamondshopui" },
            { "LC/content/items01/pic", "vipui" },
            { "LB/content/items04/pic", "tasksui" },
            { "LB/content/items02/pic", "teamformationui" },
            { "LC/content/items02/pic", "lotteryui" },
            { "LB/content/items03/pic", "composeui" },
            { "LB/content/items06/pic", "heroinfoui" },
            { "RC/content/items03/pic", "suitgiftbagui" },
            { "LB/content/items08/pic", "giftshopping" },
            { "LT/content/items04/pic", "exchangeui" },
            { "LT/content/item05/Button", "msgboxui" },
        };
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            Tap("uimaincity", City + buttons[i, 0]);
            // 0.3 s on top of Tap's own 0.1 s lets windows that open late appear.
            Run(0.3f);
            Assert.True(View(buttons[i, 1]) != null, buttons[i, 0] + " did not open " + buttons[i, 1]);
            CloseAllButTheCity();
        }
        // After the loop the shop's tab is 1 and RC items05, the gem pack, is hidden.
        Assert.Equal(1, ShopController.getInstance().GetTab());
        Assert.False(Node("uimaincity", City + "RC/content/items05").activeSelf);

        // The label entry only hints while locked; the mission updates that follow open it without
        // a restart.
        Tap("uimaincity", City + "LB/content/items05/pic");
        Assert.Equal(new[] { "到达第2章第3关后开启" }, Hints());
        Assert.True(Node("uimaincity", City + "LB/content/items05/lock").activeSelf);
        for (int section = 1; section <= 4; section++)
        {
            Role.UpdateMission(0, 1, section, 3);
        }
        Role.UpdateMission(0, 2, 1, 3);
        Role.UpdateMission(0, 2, 2, 3);
        Tap("uimaincity", City + "LB/content/items05/pic");
        Assert.NotNull(View("labelentryui"));

        // every suit bag bought: the novice pack answers with its hint and the gem pack shows
        foreach (int suit in ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId())
        {
            Role.SetAstrictshop(suit.ToString());
        }
        // The restart plus 2 s lets the city read the purchases; then the suit bag button hints
        // its limit and items05 opens the gift shop.
        Restart();
        CloseAllButTheCity();
        Run(2f);
        Tap("uimaincity", City + "RC/content/items03/pic");
        Assert.Equal(new[] { "该礼包已达购买上限" }, Hints());
        Tap("uimaincity", City + "RC/content/items05/pic");
        Assert.NotNull(View("giftshopping"));
    }

    [Fact]
    public void TheOnlineChestAnswersWhileCoolingThenGivesCoinsThreeTimesAndCoolsAgain()
    {
        const string Chest = City + "RC/content/items04/";
        CloseAllButTheCity();
        int coin = Role.GetCoin();
        // The chest's countdown began at Boot, so right after entry it is still cooling: a hint
        // and no coins.
        Tap("uimaincity", Chest + "pic");
        Assert.Equal(new[] { "在线奖励冷却中，请稍后再来" }, Hints());
        Assert.Equal(coin, Role.GetCoin());

        // After 300 s it holds three claims; each gives 30 to 49 coins, so three give 90 to 147,
        // and the total is already written to the stored user info.
        Run(300f);
        Assert.Equal("可领取3次", Text("uimaincity", Chest + "Label2"));
        Assert.True(Node("uimaincity", Chest + "red").activeSelf);
        Tap("uimaincity", Chest + "pic");
        Assert.InRange(Role.GetCoin() - coin, 30, 49);
        Assert.Equal("可领取2次", Text("uimaincity", Chest + "Label2"));
        Assert.Equal(new[] { "获得金币×" + (Role.GetCoin() - coin) }, Hints());
        Assert.True(Node("uimaincity", Chest + "Effect").activeSelf);
        Tap("uimaincity", Chest + "pic");
        Tap("uimaincity", Chest + "pic");
        Assert.InRange(Role.GetCoin() - coin, 90, 147);
        Assert.Equal(DBUserInfoManager.GetUserInfo(Role.userid).coin, Role.GetCoin());
        // After the third claim the red mark goes and the countdown restarts: 1 s later GetTime
        // reads 298 or 299, and the label shows it formatted.
        Run(1f);
        Assert.False(Node("uimaincity", Chest + "red").activeSelf);
        Assert.Equal(IHelp.GetTimeFormal(OnlineAwardController.getInstance().GetTime()), Text("uimaincity", Chest + "Label"));
        Assert.InRange(OnlineAwardController.getInstance().GetTime(), 298, 299);
    }

    [Fact]
    public void TheCarouselTurnsLeftAndRightAndPosesTheHeroInFront()
    {
        // A second hero at level 7 with formation value 2 is saved, and the restart builds the
        // carousel with it.
        NpcObject second = ServiceManager.AddNPC(3000016);
        second.isFormation = 2;
        second.level = 7;
        ServiceManager.UpdateNpcInfo(second);
        Restart();
        CloseAllButTheCity();
        Transform center = GameObjectTool.Find("Scene/center/center").transform;
        Dictionary<int, GameObject> places = MainCityController.getInstance().GetHeros();
        // Place 0, the leader, sits under the centre node; place 1 is role_ plus the second hero's
        // id; place 2, with no third hero, has a name starting with left.
        Assert.Equal(center, places[0].transform.parent);
        Assert.Equal("role_" + second.id, places[1].name);
        Assert.StartsWith("left", places[2].name);
        Run(0.1f);
        Assert.Equal("1", Text("uimaincity", City + "CC/content/Level1/level"));
        Assert.Equal("7", Text("uimaincity", City + "CC/content/Level2/level"));
        Assert.False(Node("uimaincity", City + "CC/content/Level3").activeSelf);

        // Tapping the front hero poses it; tapping place 1 turns the centre to 120 degrees and
        // poses that hero; tapping it again shows the hint.
        Tap("uimaincity", City + "CC/content/0");
        Assert.True(places[0].GetComponent<TeamRolePose>().GetPlayPosing());
        Tap("uimaincity", City + "CC/content/1");
        Run(1.2f);
        Assert.Equal(120f, center.localRotation.eulerAngles.y, 1);
        Assert.True(places[1].GetComponent<TeamRolePose>().GetPlayPosing());
        Tap("uimaincity", City + "CC/content/1");
        Run(1.2f);
        Assert.True(Node("uimaincity", City + "CC/content/hint").activeSelf);
        // Two taps on place 2 leave the rotation at 120 after 1.2 s, and one more tap brings it
        // back to 0.
        Tap("uimaincity", City + "CC/content/2");
        Tap("uimaincity", City + "CC/content/2");
        Run(1.2f);
        Assert.Equal(120f, center.localRotation.eulerAngles.y, 1);
        Tap("uimaincity", City + "CC/content/2");
        Run(1.2f);
        Assert.Equal(0f, center.localRotation.eulerAngles.y, 1);
    }

    [Fact]
    public void TheGameMenuShowsMoreGamesHelpAndAboutAndTheConfirmBoxCallsBack()
    {
        CloseAllButTheCity();
        Tap("uimaincity", City + "LT/content/item05/Button");
        // The menu opens on its CB page with the confirm part CC hidden.
        Assert.False(Node("msgboxui", "content/CC").activeSelf);
        Assert.Equal("点击屏幕控制英雄移动和攻击，消灭所有敌人即可过关。", Text("msgboxui", "content/CB/txt 1"));
        // btn1 records the more-games call; btn3 switches the text and lights its own background.
        Tap("msgboxui", "content/CB/btns/btn1");
        Assert.Equal("DXIGame.Gengduoyouxi", SdkStandIn.Calls[SdkStandIn.Calls.Count - 1]);
        Tap("msgboxui", "content/CB/btns/btn3");
        Assert.Equal("本游戏为单机游戏，祝您游戏愉快！", Text("msgboxui", "content/CB/txt 1"));
        Assert.Equal("lightbtn", Node("msgboxui", "content/CB/btns/btn3/Background").GetComponent<UISprite>().spriteName);
        Tap("msgboxui", "content/CB/btnclose 1");
        Assert.Null(View("msgboxui"));

        List<string> answers = new List<string>();
        // SetContent then InitUI shows the confirm part; continue runs the first callback and
        // close the second, each once.
        MsgBoxController.getInstance().SetContent("确定？", () => answers.Add("ok"), () => answers.Add("cancel"), false);
        MsgBoxController.getInstance().InitUI();
        Assert.True(Node("msgboxui", "content/CC").activeSelf);
        Assert.Equal("确定？", Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        MsgBoxController.getInstance().SetContent("确定？", () => answers.Add("ok"), () => answers.Add("cancel"), false);
        MsgBoxController.getInstance().InitUI();
        Tap("msgboxui", "content/CC/btnclose");
        Assert.Equal(new[] { "ok", "cancel" }, answers);
    }

    [Fact]
    public void AReturningPlayersFirstEntryShowsTheNotice()
    {
        Return();
        Assert.Equal("公告", Text("noticeui", "content/CC/GameObject/LabelTitle"));
        Assert.StartsWith("欢迎来到游戏", Text("noticeui", "content/CC/GameObject/LabelContent"));
        Assert.Equal("force/icons/item/4005", Node("noticeui", "content/CC/type1/head/icon").GetComponent<AsynTexture>().path);
        Assert.Equal("force/icons/hero/3000017", Node("noticeui", "content/CC/type1/0/headpic").GetComponent<AsynTexture>().path);
        Assert.Equal("force/icons/item/4102", Node("noticeui", "content/CC/type1/1/headpic").GetComponent<AsynTexture>().path);
        Assert.Equal("150", Text("noticeui", "content/CC/btns/treasurebox/box3Label"));
        Assert.Equal("0", Text("noticeui", "content/CC/btns/treasurebox/Label 2"));
        Assert.False(Node("noticeui", "content/CC/btns/treasurebox/getBtn").GetComponent<BoxCollider>().enabled);
        Assert.False(Node("noticeui", "content/CC/btns/buyBtn").activeSelf);
        Tap("noticeui", "content/CC/btnclose");
        Assert.Null(View("noticeui"));

        // once a start
        SwitchLevel.LoadLevel("Main");
        // Reloading Main in the same process passes through Loading and brings the city back
        // without the notice.
        RunUntil(() => Application.loadedLevelName == "Loading");
        RunUntil(() => View("uimaincity") != null);
        Assert.Null(View("noticeui"));
    }

    [Fact]
    public void QuittingClosesTheSaveSignsOffAndOffersTheNovicePack()
    {
        CloseAllButTheCity();
        // 77 coins are added just before Quit, so the restart shows whether the latest coins were
        // saved.
        int coin = Role.GetCoin() + 77;
        Role.AddCoin(77);
        // The profile sign-off is the last call, the save is closed so reading user info throws,
        // and a frame later the novice pack window is up.
        LSharpInterface.Quit();
        Assert.Equal("ProfileSignOff", SdkStandIn.Calls[SdkStandIn.Calls.Count - 1]);
        Assert.ThrowsAny<Exception>(() => DBUserInfoManager.GetUserInfo(Role.userid));
        Run(0.1f);
        Assert.NotNull(View("endnovicepackageui"));

        Restart();
        Assert.Equal(coin, Role.GetCoin());
    }
}
