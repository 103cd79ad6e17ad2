using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Runs once for the class, so every test reads the same loaded configs.
    /// </summary>
    static ConfigTests()
    {
        ConfigManager.Instance.Init();
    }

    static ConfigManager Configs
    {
        get { return ConfigManager.Instance; }
    }

    [Fact]
    public void AMissionsWavesStoriesEnemyInfoAndStarTimesAreReadAsTheFightReadsThem()
    {
        SubMissionData sub = Configs.MissionConfigClass.GetSubMissionData(1, 1);

        // FightManager: waves on '|', "delay;npc_x_y,npc_x_y", the npc id before the first '_'
        foreach (string wave in sub.enemy.Split('|'))
        {
            // Index 1 skips the delay before ';' and leaves the comma-separated enemies of that
            // wave.
            foreach (string enemy in wave.Split(';')[1].Split(','))
            {
                Assert.NotNull(Configs.NpcConfigClass.GetNpcData(int.Parse(enemy.Split('_')[0])));
            }
        }
        foreach (MStoryData story in sub.mStory.Values)
        {
            Assert.NotEmpty(Configs.StoryConfigClass.GetStory(story.storyid));
        }
        Assert.NotEmpty(sub.mEnemyInfo);
        foreach (KeyValuePair<int, MEnemyInfoData> info in sub.mEnemyInfo)
        {
            Assert.Equal(info.Key, info.Value.round);
            Assert.NotNull(Configs.NpcConfigClass.GetNpcData(info.Value.npcid));
        }
        // Exactly the star levels 1 to 3, with the time limits not rising from one star to three
        // and none above the fight time.
        Assert.Equal(new[] { 1, 2, 3 }, sub.starDic.Keys.OrderBy(k => k));
        Assert.True(sub.starDic[1] >= sub.starDic[2] && sub.starDic[2] >= sub.starDic[3] && sub.starDic[1] <= sub.fight_time);

        // The same object, not a copy, must come back through the mission's list.
        Assert.Same(sub, Configs.MissionConfigClass.GetMissionData(1).subs[0]);
        Assert.NotEmpty(Configs.MissionConfigClass.GetChapterReward(1));
        Assert.Null(Configs.MissionConfigClass.GetSubMissionData(1, 99));
    }

    [Fact]
    public void AnEliteSectionHasNoTryOutAndTheNormalScene()
    {
        SubMissionData sub = Configs.SMissionConfigClass.GetSubMissionData(1, 1);

        Assert.Equal(string.Empty, sub.try_obj);
        Assert.Equal(1, sub.sceneType);
    }
}
