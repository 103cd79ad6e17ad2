/*
 * Exercises the player's save from end to end through ServiceManager. The constructor points
 * Application.persistentDataPath at a fresh temp folder, creates the CSharpRoot host, listens for
 * three client events and runs InitService. Each test changes the role or the tables, and Restart
 * closes the local DB and runs InitService again to show what reads back. Dispose closes the DB,
 * destroys the root and runs a frame before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in, the configs and the save are static, as in the game: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player's save through ServiceManager, each test on a fresh save folder.</summary>
public class SaveTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder and takes the
    /// first-start path.
    /// </summary>
    readonly string mSave = Path.Combine(Path.GetTempPath(), "lsharp-save-" + Guid.NewGuid().ToString("N"));
    readonly List<string> mEvents = new List<string>();

    public SaveTests()
    {
        // This must be set before the root and InitService run, so the save is written inside this
        // test's folder.
        Application.persistentDataPath = mSave;
        // the host's start: the configs and the events are set up
        new GameObject("CSharpRoot").AddComponent<CSharpRoot>();
        foreach (string e in new[] { "Event_MainPropertyChange", "Event_VipChange", "Event_OccChange" })
        {
            // Each listener records the event's name, so tests can compare the exact order in
            // which events were dispatched.
            IClientEventManager.ClientDispatcher.AddEventListener(e, args => mEvents.Add(e));
        }
        ServiceManager.InitService();
    }

    public void Dispose()
    {
        DBUserInfoManager.CloseLocalDB();
        UnityEngine.Object.Destroy(CSharpRoot.Instance.gameObject);
        // Destroy is deferred until the end of a frame, so one frame is run before the folder is
        // removed.
        PlayerLoop.RunFrame();
        Directory.Delete(mSave, true);
    }

    static RoleObject Role
    {
        get { return ServiceManager.ServiceScene.GetMainRole(); }
    }

    static void Restart()
    {
        // The DB is closed first, so the second InitService opens it again and loads what the
        // earlier start wrote.
        DBUserInfoManager.CloseLocalDB();
        ServiceManager.InitService();
    }

    [Fact]
    public void AFirstStartCreatesThePlayerAndItsRows()
    {
        // A first start signs in with the device identifier as its profile.
        Assert.Contains("ProfileSignIn " + SystemInfo.deviceUniqueIdentifier, SdkStandIn.Calls);
        UserInfo info = DBUserInfoManager.GetUserInfo(SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(4000013, info.occ);
        Assert.Equal("4000013,", info.occs);
        Assert.Equal(3, info.babynum);
        Assert.Equal("", info.username);

        // Every baby in the hero config gets one npc row, compared here as sorted id lists.
        List<int> babies = ConfigManager.Instance.HeroConfigClass.GetBabysData().Select(h => h.id).OrderBy(id => id).ToList();
        Assert.Equal(babies, DBUserInfoManager.GetUserNpcs().Select(n => n.npcId).OrderBy(id => id).ToList());
        Assert.All(DBUserInfoManager.GetUserNpcs(), n => Assert.Equal(1, n.isBaby));
        Assert.Equal(new[] { 4001, 4002, 4003, 4006 }, DBUserInfoManager.GetUserItems().Select(i => i.itemid).OrderBy(id => id));
        Assert.All(DBUserInfoManager.GetUserItems(), i => Assert.Equal(2, i.itemnum));
        UserGuidesInfo guide = DBUserInfoManager.GetUserGuides().Single(g => g.id == 2);
        Assert.Equal("0,0|1,0|2,0|", guide.stepstate);
        // A fresh role stands at chapter 1, section 1 of mission type 0.
        Assert.Equal(new List<int> { 1, 1 }, Role.GetMissionChapterSection(0));
        // The first start dispatches none of the three events.
        Assert.Empty(mEvents);
    }

    [Fact]
    public void ChangesThroughTheRoleSurviveASecondStart()
    {
        Role.AddCoin(500);
        Role.AddGold(20);
        Role.SetName("O'Neil");
        Role.SetVip(2);
        Role.SetOcc(4000008);
        ServiceManager.AddOcc(4000008);
        ServiceManager.AddItem(4001, 3);
        Role.DelItem(4002, 2);
        int hero = ServiceManager.AddNPC(3000016).id;
        Role.UpdateMission(0, 1, 1, 3);
        Role.UpdateMission(0, 1, 2, 2);
        Role.UpdateMission(0, 1, 1, 1);
        Role.MarkSign("1-0");
        Role.SetAstrictshop("1025");
        // Of all these calls, only two main-property events, then one vip event and one occ event,
        // reach the listeners, in that order.
        Assert.Equal(new[] { "Event_MainPropertyChange", "Event_MainPropertyChange", "Event_VipChange", "Event_OccChange" }, mEvents);

        Restart();

        Assert.Equal(500, Role.GetCoin());
        Assert.Equal(20, Role.GetGold());
        Assert.Equal("O'Neil", Role.GetName());
        Assert.Equal(2, Role.GetVip());
        Assert.Equal(4000008, Role.GetOcc());
        // occs keeps the starting occ first and appends the added one.
        Assert.Equal(new List<int> { 4000013, 4000008 }, Role.GetOccs());
        // 4001 started at 2 and AddItem added 3, which gives 5; 4002 started at 2, and removing 2
        // leaves no item at all.
        Assert.Equal(5, Role.GetItemNum(4001));
        Assert.Null(Role.HasItem(4002));
        Assert.Equal(3000016, Role.GetNpcs().Single(n => n.id == hero).npcId);
        // Section 1 was set to 3 and then to 1 but still reads 3, so a lower star does not replace
        // a higher one.
        Assert.Equal(new[] { 3, 2 }, Role.GetUserMission(0, 1).sections.Select(s => s.star));
        // With sections 1 and 2 cleared, the pointer moves on to section 3.
        Assert.Equal(new List<int> { 1, 3 }, Role.GetMissionChapterSection(0));
        Assert.Equal(new List<string> { "1-0" }, Role.GetSign());
        Assert.False(Role.CheckGiftShopOverCount("1025", 1));
    }

    [Fact]
    public void AWriteThatFailsHoldsUpNoSaveAfterIt()
    {
        // The row reuses an existing npc's id as its first value, and the insert rejects it with
        // an exception.
        string[] taken = { Role.GetNpcs()[0].id.ToString(), "3000016", "1", "0", "0", "0" };
        Assert.ThrowsAny<Exception>(() => DBUserInfoManager.InsertInfo("UserNpcTable", taken, true));
        // This change, made after the failed insert, must still reach the disk, which the restart
        // checks.
        Role.AddCoin(500);

        Restart();

        Assert.Equal(500, Role.GetCoin());
    }

    [Fact]
    public void AnItemOfMaxnumOneIsARowEachAndOthersStack()
    {
        // Item 4101 is stored as two rows of 1 each, while item 4003's 5 stacks onto its starting
        // 2 to make 7.
        ServiceManager.AddItem(4101, 2);
        ServiceManager.AddItem(4003, 5);

        Restart();

        Assert.Equal(new[] { 1, 1 }, Role.GetItems().Where(i => i.itemid == 4101).Select(i => i.itemnum));
        Assert.Equal(2, Role.GetItemsByType(2).Count);
        Assert.Equal(7, Role.GetItems().Single(i => i.itemid == 4003).itemnum);
    }

    [Fact]
    public void ACompletedMissionMarksItsTaskOnce()
    {
        // Repeating the same mission adds no second task, and the type 1 mission adds none, so
        // Single finds only task 1 at progress 100.
        ServiceManager.CheckMissionTask(0, 1, 1);
        ServiceManager.CheckMissionTask(0, 1, 1);
        ServiceManager.CheckMissionTask(1, 1, 4);

        UserTaskInfo task = DBUserInfoManager.GetUserTasks().Single();
        Assert.Equal(1, task.id);
        Assert.Equal(1, task.tag);
        Assert.Equal("100", task.progress);
    }

    [Fact]
    public void TheLastSectionOfAChapterOpensTheNextChapter()
    {
        // Clearing every section of chapter 1 in type 0 moves that pointer to chapter 2, section
        // 1, and leaves type 1 at its start.
        int sections = ConfigManager.Instance.MissionConfigClass.GetMissionData(1).subs.Count;
        for (int i = 1; i <= sections; i++)
        {
            Role.UpdateMission(0, 1, i, 1);
        }
        Assert.Equal(new List<int> { 2, 1 }, Role.GetMissionChapterSection(0));
        Assert.Equal(new List<int> { 1, 1 }, Role.GetMissionChapterSection(1));
    }

    [Fact]
    public void ANewDayGivesTheDaysBabiesAndLabelFightsAgain()
    {
        // The start of 3 babies loses one, and a lab count of 2 out of 3 leaves 1 fight; a restart
        // on the same day keeps both values.
        Role.DelBabyNum();
        Role.SetLabCount(2);
        Restart();
        Assert.Equal(2, Role.GetBabyNum());
        Assert.Equal(1, Role.GetLabLeftCount());

        // Backdating lastlogin makes the next start a new day, which resets babies to the config
        // value and the fights to 3.
        DBUserInfoManager.UpdateInfo("UserInfoTable", new[] { "lastlogin" }, new[] { "'2020-1-1'" }, "userid",
            "'" + SystemInfo.deviceUniqueIdentifier + "'", true);
        Restart();
        Assert.Equal(ConfigManager.Instance.GameConfigClass.GetBabyNum(), Role.GetBabyNum());
        Assert.Equal(3, Role.GetLabLeftCount());
    }
}
