using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A returning player (the guide's fights behind him) from the main city: the level select, a section's formation and
/// fight, played with taps on the HUD and frames, its settle screen and the save.
/// </summary>
public class FightTests : GameHost
{
    /// <summary>
    /// The level select's view name.
    /// </summary>
    const string Carbon = "gamelevelsui";

    public FightTests()
    {
        // The base constructor has already entered the main city; Return marks the guide's fights
        // played and restarts.
        Return();
    }

    static FightManager Fight
    {
        get { return FightManager.GetInstance(); }
    }

    internal static void OpenCarbon()
    {
        Tap("uimaincity", "content/RB/content/items02");
        RunUntil(() => View(Carbon) != null);
    }

    /// <summary>
    /// The sections before it passed with three stars, the level select, the section on the tab (normal or super), the
    /// formation's fight: frames until the HUD is up.
    /// </summary>
    static void StartSection(string tab, int chapter, int section)
    {
        for (int passed = 1; passed < section; passed++)
        {
            // Type 1 is the super tab and 0 the normal one; each earlier section gets three stars
            // so the one asked for is open.
            Role.UpdateMission(tab == "super" ? 1 : 0, chapter, passed, 3);
        }
        OpenCarbon();
        if (tab == "super")
        {
            Tap(Carbon, "content/CB/bottom/btns/btn02");
            // Lets the tab switch finish before its sections are tapped.
            Run(1f);
        }
        Tap(Carbon, "content/CC/" + tab + "/" + chapter + "/levels/" + section);
        Tap("teamformationui", "content/fight");
        RunUntil(() => View("fightui") != null && Fight.GetMainHero() != null);
    }

    /// <summary>A tap on the node when it is there and heard.</summary>
    internal static bool TapIfHeard(string view, string path)
    {
        Transform root = View(view);
        Transform node = root == null ? null : root.FindChild(path);
        // Unlike Tap, a missing node or a tap nobody hears gives false instead of failing the
        // test.
        bool heard = node != null && UICamera.Tap(node.gameObject);
        // Frames run even when nothing was tapped, so a loop of these calls keeps the fight
        // moving.
        Run(0.1f);
        return heard;
    }

    /// <summary>Stories and enemy introductions closed as they come, else the attack button (and the skill when ready).</summary>
    internal static void Play()
    {
        // The attack is tapped only when neither a story nor an enemy introduction was closed in
        // this call.
        if (!TapIfHeard("storyui", "content/CB/content/Next") && !TapIfHeard("enemyinfo", "content/CC/content/prop/btn2"))
        {
            TapIfHeard("fightui", "btnattack");
            TapIfHeard("fightui", "btnskill");
        }
    }

    internal static void PlayUntil(System.Func<bool> done)
    {
        RunUntil(() =>
        {
            // Checked first so no extra tap lands once the condition holds.
            if (!done())
            {
                Play();
            }
            return done();
        });
    }

    /// <summary>No taps: frames until the condition, closing only the stories and introductions.</summary>
    internal static void StandUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 5 && !done(); i++)
        {
            RunUntil(() =>
            {
                TapIfHeard("storyui", "content/CB/content/Next");
                TapIfHeard("enemyinfo", "content/CC/content/prop/btn2");
                return done();
            });
        }
    }

    internal static bool Active(string view, string path)
    {
        Transform node = View(view).FindChild(path);
        return node != null && node.gameObject.activeInHierarchy;
    }

    internal static string Sprite(string view, string path)
    {
        return Node(view, path).GetComponent<UISprite>().spriteName;
    }

    /// <summary>The formation hero, stronger by levels (hp and attack grow by a tenth a level).</summary>
    static void Strengthen(int level)
    {
        // Only the first formation hero is raised.
        Role.GetFormationNpc()[0].level = level;
    }

    [Fact]
    public void TheLevelSelectOpensOnTheProgressChapterLocksLaterSectionsBrowsesBackAndSwitchesToTheEliteTab()
    {
        for (int section = 1; section <= 4; section++)
        {
            // Sections 1 to 3 with three stars and 4 with two: 3 × 3 + 2 = 11 of 12, as read
            // further down.
            Role.UpdateMission(0, 1, section, section == 4 ? 2 : 3);
        }
        OpenCarbon();

        // Chapter 1 has its four sections passed, so the select opens on chapter 2.
        Assert.Equal("幽暗森林", Text(Carbon, "content/CC/normal/2/name"));
        Assert.True(Active(Carbon, "content/CC/normal/2/levels/1/tag"));
        Assert.Equal("chapter01", Sprite(Carbon, "content/CC/normal/2/levels/2/pic"));
        Assert.False(Active(Carbon, "content/RC/right"));
        Assert.True(Active(Carbon, "content/CB/bottom/btns/btnbaoshi"));
        Tap(Carbon, "content/CC/normal/2/levels/2");
        // A locked section opens no formation, only a hint.
        Assert.Null(View("teamformationui"));
        Assert.Contains(TextItemManager.getInstance().GetText("carbon_reward_secion_locked"), Hints());

        Tap(Carbon, "content/LC/left");
        Run(1f);
        Assert.False(Active(Carbon, "content/CC/normal/2"));
        Assert.True(Active(Carbon, "content/CC/normal/1/levels/1/num/pass"));
        Assert.True(Active(Carbon, "content/CC/normal/1/levels/4/star2"));
        Assert.False(Active(Carbon, "content/CC/normal/1/levels/4/star3"));
        Assert.Equal("11/12", Text(Carbon, "content/CB/bottom/points/star/num"));

        Tap(Carbon, "content/CB/bottom/btns/btn02");
        Run(1f);
        Assert.True(Active(Carbon, "content/CC/super/1/levels/1/tag"));
        Assert.False(Active(Carbon, "content/CC/normal"));
    }

    [Fact]
    public void AStarBoxGrantsItsRewardOnceWhenTheChapterHasEnoughStars()
    {
        // Three stars in chapter 1 are enough for the first box but not the second.
        Role.UpdateMission(0, 1, 1, 3);
        int gold = Role.GetGold();
        OpenCarbon();
        Assert.Equal("bx02", Sprite(Carbon, "content/CB/bottom/points/reward/reward1/pic"));
        Assert.Equal("boxcolose", Sprite(Carbon, "content/CB/bottom/points/reward/reward2/pic"));

        Tap(Carbon, "content/CB/bottom/points/reward/reward2/pic");
        Assert.False(Active("rewardboxui", "content/CC/get"));
        Tap("rewardboxui", "content/CC/close");

        Tap(Carbon, "content/CB/bottom/points/reward/reward1/pic");
        Tap("rewardboxui", "content/CC/get");
        Assert.Equal(gold + 20, Role.GetGold());
        Assert.Equal("boxempty", Sprite(Carbon, "content/CB/bottom/points/reward/reward1/pic"));
        Tap(Carbon, "content/CB/bottom/points/reward/reward1/pic");
        Assert.False(Active("rewardboxui", "content/CC/get"));

        // The claimed box and the gold must survive a restart, so both come from the save.
        Restart();
        OpenCarbon();
        Assert.Equal("boxempty", Sprite(Carbon, "content/CB/bottom/points/reward/reward1/pic"));
        Assert.Equal(gold + 20, Role.GetGold());
    }

    [Fact]
    public void ASectionsFormationFightLoadsTheMissionMapWithTheHeroAtTheSpawnPoint()
    {
        OpenCarbon();
        Tap(Carbon, "content/CC/normal/1/levels/1");
        Assert.NotNull(View("teamformationui"));
        // Only the calls made after this point are counted, and exactly one start call with type
        // 0, chapter 1, section 1 must be among them.
        int calls = SdkStandIn.Calls.Count;
        Tap("teamformationui", "content/fight");
        // The tap switches to the loading scene at once; the fight scene follows.
        Assert.Equal("Loading", Application.loadedLevelName);
        RunUntil(() => View("fightui") != null);
        Assert.Single(SdkStandIn.Calls.GetRange(calls, SdkStandIn.Calls.Count - calls), c => c == "StartLevel 0-1-1");

        Assert.Equal("Fight1", Application.loadedLevelName);
        Assert.Equal("1-1 激战", Text("fightui", "title/section"));
        Assert.Equal("02:00", Text("fightui", "time"));
        IFightModel hero = Fight.GetMainHero();
        Assert.Equal("role_" + hero.id, hero.GetModel().name);
        Assert.Equal(Fight.GetContainer().FindChild("RoleCreater_1").position, hero.GetPosition());
        Assert.Equal(Role.GetHeroHp(Role.GetFormationNpc()[0]), hero.maxHp);
    }

    [Fact]
    public void TheWavesComeThroughTheirDoorsAndTheHerosTapsClearThemOneAfterAnother()
    {
        StartSection("normal", 1, 2);
        List<IFightModel> enemies = Fight.GetEnemyModels();
        // The first wave of section 2 has two enemies of 500 and 250 hp.
        Assert.Equal(new[] { 500, 250 }, enemies.ConvertAll(e => e.maxHp));
        Assert.NotNull(Fight.GetContainer().FindChild("door_1"));
        IFightModel first = enemies[0];
        Vector3 start = first.GetPosition();
        Run(1f);
        Vector3 hero = Fight.GetMainHero().GetPosition();
        // After a second the first enemy has come closer to the hero.
        Assert.True((first.GetPosition() - hero).magnitude < (start - hero).magnitude);

        RunUntil(() => TapIfHeard("fightui", "btnattack") && first.currentHp < first.maxHp);
        // Every hit takes exactly the hero's attack, so the lost hp is a multiple of it.
        Assert.Equal(0, (first.maxHp - first.currentHp) % Fight.GetMainHero().attack);

        // The third wave's door appears and the first one's is gone.
        PlayUntil(() => Fight.GetContainer().FindChild("door_3") != null);
        Assert.Equal(new[] { 500, 500 }, Fight.GetEnemyModels().ConvertAll(e => e.maxHp));
        Assert.Null(Fight.GetContainer().FindChild("door_1"));
    }

    [Fact]
    public void TheHudCountsDownLosesAStarAtItsTimeAndShowsTheBossBar()
    {
        // Level 31 lets the hero last until the boss and past the star time.
        Strengthen(31);
        StartSection("normal", 1, 4);
        Assert.Equal("02:30", Text("fightui", "time"));

        PlayUntil(() => Fight.GetEnemyModels().Exists(e => e.boss == 1));
        StandUntil(() => Active("fightui", "boss/power"));
        Assert.Equal("魔龙领主", Text("fightui", "boss/name"));
        Assert.Equal("h2", Sprite("fightui", "boss/power/hp/barnum/num"));
        // The boss bar's count falls from h2 to h1 as its hp is taken.
        PlayUntil(() => Sprite("fightui", "boss/power/hp/barnum/num") == "h1");
        // Hp refilled; the bar width is read after 2 s and must be the same 0.5 s later, so it has
        // settled.
        Fight.GetMainBoss().AddHp(Fight.GetMainBoss().maxHp);
        Run(2f);
        int width = Node("fightui", "boss/power/hp/power").GetComponent<UISprite>().width;
        Run(0.5f);
        Assert.Equal(width, Node("fightui", "boss/power/hp/power").GetComponent<UISprite>().width);
        Assert.InRange(width, 28, 410);

        // 02:30 down to 01:09 is 81 s played, by which time the third star is gone.
        StandUntil(() => Text("fightui", "time") == "01:09");
        Assert.False(Active("fightui", "stars/star3"));
        Assert.True(Active("fightui", "stars/star2"));
    }

    [Fact]
    public void TheBigSkillShowsItsBannerHoldingTheFightThenHitsEveryEnemyHoweverFar()
    {
        StartSection("normal", 1, 2);
        Tap("fightui", "btnskill");
        Assert.NotNull(View("fightskillui"));
        // The banner stops time while it is shown.
        Assert.Equal(0f, Time.timeScale);
        RunUntil(() => View("fightskillui") == null);
        List<IFightModel> wave = new List<IFightModel>(Fight.GetEnemyModels());
        // The enemies are kept more than 5 units away to show the skill's reach.
        Assert.All(wave, e => Assert.True((e.GetPosition() - Fight.GetMainHero().GetPosition()).magnitude > 5f));

        Run(3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.All(wave, e => Assert.True(e.currentHp < e.maxHp));
    }

    /// <summary>The frames (from the cast) at which the enemy, held in front of the hero, loses hp.</summary>
    static List<int> HitFrames(int skillId, IFightModel enemy)
    {
        IFightModel hero = Fight.GetMainHero();
        FightSkillManager.GetInstance().PlaySkill(skillId, hero);
        List<int> hits = new List<int>();
        // 75 frames of 1/30 s are 2.5 s; hp is read again each frame so only new losses count.
        for (int frame = 0, hp = enemy.currentHp; frame < 75; frame++, hp = enemy.currentHp)
        {
            // The enemy is put one unit in front of the hero every frame, so range and movement
            // play no part.
            enemy.SetPosition(hero.GetPosition() + hero.GetModel().transform.forward);
            Run(0f);
            if (enemy.currentHp < hp)
            {
                hits.Add(frame);
            }
        }
        return hits;
    }

    [Fact]
    public void ASkillsHitsKeepTheirOwnIntervalsAndAnAreaSkillWithoutItsCardStillHits()
    {
        StartSection("normal", 1, 2);
        // Attack 1 keeps the enemy alive through every hit.
        Fight.GetMainHero().attack = 1;
        IFightModel enemy = Fight.GetEnemyModels()[0];
        List<int> hits = HitFrames(4021, enemy);
        Assert.Equal(2, hits.Count);
        // The two hits land 9 or 10 frames apart, about a third of a second.
        Assert.InRange(hits[1] - hits[0], 9, 10);

        SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData(4003);
        // The skill config is shared by all tests, so the change is undone in the finally block.
        skill.playanim = 1;
        System.IO.TextWriter stderr = System.Console.Error;
        System.IO.StringWriter errors = new System.IO.StringWriter();
        // Standard error is captured so an exception written there shows up in the check below.
        System.Console.SetError(errors);
        try
        {
            Assert.Equal(2, HitFrames(4003, enemy).Count);
        }
        finally
        {
            System.Console.SetError(stderr);
            skill.playanim = 2;
        }
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    [Fact]
    public void TheStoryAndTheEnemyIntroductionOfTheirRoundsHoldTheFightUntilClosed()
    {
        StartSection("normal", 1, 1);
        // Three seconds in, the first story is open, the game paused and no enemy out yet.
        Run(3f);
        Assert.Equal("前方就是敌人的营地了。", Text("storyui", "content/CB/content/Label"));
        Assert.True(IHelp.GetGamePause());
        Assert.Empty(Fight.GetEnemyModels());
        Run(3f);
        // The clock has not moved while the story holds the fight.
        Assert.Equal("02:00", Text("fightui", "time"));

        StandUntil(() => Fight.GetEnemyModels().Count == 2);
        Assert.False(IHelp.GetGamePause());

        RunUntil(() => TapIfHeard("fightui", "btnattack") && View("enemyinfo") != null);
        Assert.Equal("哥布林弓手", Text("enemyinfo", "content/CC/content/name"));
        // The enemy introduction pauses the game as well.
        Assert.True(IHelp.GetGamePause());
        string time = Text("fightui", "time");
        Run(2f);
        Assert.Equal(time, Text("fightui", "time"));
        Tap("enemyinfo", "content/CC/content/prop/btn2");
        Assert.False(IHelp.GetGamePause());
    }

    [Fact]
    public void PauseHoldsTheFightContinueResumesItAndQuitLosesIt()
    {
        StartSection("normal", 1, 2);
        Tap("fightui", "btnpause");
        string time = Text("fightui", "time");
        Vector3 enemy = Fight.GetEnemyModels()[0].GetPosition();
        Run(3f);
        Assert.Equal(time, Text("fightui", "time"));
        Assert.Equal(enemy, Fight.GetEnemyModels()[0].GetPosition());

        Tap("pauseui", "content/CC/btncontinue");
        Run(2f);
        Assert.NotEqual(time, Text("fightui", "time"));

        Tap("fightui", "btnpause");
        // Quitting from the pause screen ends the fight as a loss.
        Tap("pauseui", "content/CC/btnclose");
        RunUntil(() => View("settleui") != null);
        Assert.Equal(0, SettleFightController.getInstance().GetFightData().isWin);
    }

    [Fact]
    public void WhenTheMainHeroDiesThePlayerPicksTheNextFromThePortraits()
    {
        // A second formation hero, so a portrait is left to pick when the first dies.
        NpcObject second = ServiceManager.AddNPC(3000016);
        second.isFormation = 2;
        StartSection("normal", 1, 2);
        IFightModel first = Fight.GetMainHero();

        // No taps, so the enemies kill the hero.
        StandUntil(() => first.IsDie());
        Run(0.5f);
        Assert.True(Active("fightui", "heros/hero1/die"));
        Assert.True(Active("fightui", "danger"));
        // Another hero is alive, so no relive box is offered.
        Assert.Null(View("msgboxui"));

        Tap("fightui", "heros/hero2");
        Assert.Equal(second.id, Fight.GetMainHero().id);
        // The skill button shows the new hero's skill.
        Assert.Equal("force/icons/skill/4021", Node("fightui", "btnskill/icon").GetComponent<AsynTexture>().path);
        Assert.False(Active("fightui", "danger"));
    }

    [Fact]
    public void WithAllHeroesDeadAndABabyUseLeftTheBabyRetryReloadsTheSectionWithTheBaby()
    {
        int babies = Role.GetBabyNum();
        StartSection("normal", 1, 2);
        StandUntil(() => View("msgboxui") != null);
        // With a baby use left the relive box offers the baby.
        Assert.Equal(TextItemManager.getInstance().GetText("ReliveTips_3"), Text("msgboxui", "content/CC/txt"));

        Tap("msgboxui", "content/CC/btncontinue");
        RunUntil(() => View("fightui") != null && Fight.GetBaby() != null);
        // The retry uses one baby.
        Assert.Equal(babies - 1, Role.GetBabyNum());
        Assert.Equal("02:00", Text("fightui", "time"));
        Assert.False(Fight.GetMainHero().IsDie());
        StandUntil(() => Fight.GetEnemyModels().Exists(e => e.currentHp < e.maxHp));
    }

    [Fact]
    public void WithAllHeroesDeadATicketRelivesThemAndWithoutOneTheUnpaidReliveScreenLosesTheFight()
    {
        // With no babies and one relive ticket (item 4005) the box offers the ticket instead.
        while (Role.GetBabyNum() > 0)
        {
            Role.DelBabyNum();
        }
        ServiceManager.AddItem(4005, 1);
        // All suit bags marked bought, so the unpaid relive screen comes instead of the novice
        // pack offer.
        foreach (int suit in ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId())
        {
            Role.SetAstrictshop(suit.ToString());
        }
        StartSection("normal", 1, 2);
        StandUntil(() => View("msgboxui") != null);
        Assert.Equal(string.Format(TextItemManager.getInstance().GetText("ReliveTips_1"), 1), Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.False(Fight.GetMainHero().IsDie());
        // The ticket relives to full hp and is used up.
        Assert.Equal(Fight.GetMainHero().maxHp, Fight.GetMainHero().currentHp);
        Assert.Equal(0, Role.GetItemNum(4005));

        StandUntil(() => View("reliveui2") != null);
        // Taps on the pay button that is never answered as paid relive nobody.
        for (int i = 0; i < 10; i++)
        {
            Tap("reliveui2", "content/CC/content/btnok");
        }
        Assert.Contains("DXIGame.Pay Relive_Charge", SdkStandIn.Calls);
        RunUntil(() => View("settleui") != null);
        Assert.Null(View("reliveui2"));
        Assert.Equal(0, SettleFightController.getInstance().GetFightData().isWin);
    }

    [Fact]
    public void WithAllHeroesDeadNoTicketAndTheSuitBagsUnboughtClosingTheNovicePackOfferLosesTheFight()
    {
        while (Role.GetBabyNum() > 0)
        {
            Role.DelBabyNum();
        }
        StartSection("normal", 1, 2);
        // With suit bags unbought the novice pack offer comes instead of the unpaid relive screen.
        StandUntil(() => View("novicepackageui") != null);
        Tap("novicepackageui", "top/close");
        RunUntil(() => View("settleui") != null);
        Assert.Null(View("novicepackageui"));
        Assert.Equal(0, SettleFightController.getInstance().GetFightData().isWin);
    }

    [Fact]
    public void AWonSectionShowsTimeGoldAndStarsSavesThemOpensTheNextAndReturnsToTheLevelSelect()
    {
        int coin = Role.GetCoin();
        StartSection("normal", 1, 1);
        PlayUntil(() => View("settleui") != null);

        SettleFightData data = SettleFightController.getInstance().GetFightData();
        Assert.Equal(1, data.isWin);
        Assert.Equal(3, data.Star);
        Assert.Equal("X120", Text("settleui", "content/CC/win/LabelCoin"));
        // The label carries more text before the formatted time.
        Assert.EndsWith(IHelp.GetTimeFormal(data.UseTime), Text("settleui", "content/CC/win/LabelTime"));
        Assert.Equal(coin + 120, Role.GetCoin());
        Assert.Contains(DBUserInfoManager.GetUserTasks(), t => t.id == 1 && t.progress == "100");

        Tap("settleui", "content/CC/btnnext");
        RunUntil(() => View(Carbon) != null);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.True(Active(Carbon, "content/CC/normal/1/levels/2/tag"));

        Restart();
        Assert.Equal(coin + 120, Role.GetCoin());
        // The progress is now chapter 1, section 2.
        Assert.Equal(new List<int> { 1, 2 }, Role.GetMissionChapterSection(0));
        Assert.Equal(3, Role.GetUserMission(0, 1).sections[0].star);
    }

    [Fact]
    public void ALostSectionSavesNothingButTheComboAndItsCloseReturnsToTheLevelSelect()
    {
        int coin = Role.GetCoin();
        StartSection("normal", 1, 1);
        Tap("fightui", "btnpause");
        Tap("pauseui", "content/CC/btnclose");
        RunUntil(() => View("settleui") != null);

        Assert.True(Active("settleui", "content/CC/lose"));
        Assert.False(Active("settleui", "content/CC/win"));
        Assert.False(Active("settleui", "content/CC/btnnext"));
        Tap("settleui", "top/close");
        RunUntil(() => View(Carbon) != null);

        Restart();
        Assert.Equal(coin, Role.GetCoin());
        // A loss leaves the progress at chapter 1, section 1.
        Assert.Equal(new List<int> { 1, 1 }, Role.GetMissionChapterSection(0));
    }

    [Fact]
    public void AFightPlayedAgainAfterALossStartsClean()
    {
        StartSection("normal", 1, 2);
        // The fight is left mid-wave, so the rerun has leftovers to clear.
        PlayUntil(() => Fight.GetEnemyModels().Count == 1);
        Tap("fightui", "btnpause");
        Tap("pauseui", "content/CC/btnclose");
        RunUntil(() => View("settleui") != null);

        Tap("settleui", "content/CC/btnagain");
        Tap("teamformationui", "content/fight");
        RunUntil(() => View("fightui") != null && Fight.GetMainHero() != null);
        Assert.Null(View("settleui"));
        Assert.Equal("02:00", Text("fightui", "time"));
        Assert.Equal(2, Fight.GetEnemyModels().Count);
        Assert.Equal(Fight.GetMainHero().maxHp, Fight.GetMainHero().currentHp);
        // Exactly one hero and two enemies, so nothing of the lost fight is left in the container.
        Assert.Equal(1, CountChildren(Fight.GetContainer(), "role_"));
        Assert.Equal(2, CountChildren(Fight.GetContainer(), "npc_"));
    }

    static int CountChildren(Transform parent, string prefix)
    {
        int count = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name.StartsWith(prefix))
            {
                count++;
            }
        }
        return count;
    }
}
