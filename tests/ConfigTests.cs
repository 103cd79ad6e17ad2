using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    static ConfigTests()
    {
        ConfigManager.Instance.Init();
    }

    static ConfigManager Configs
    {
        get { return ConfigManager.Instance; }
    }

    [Fact]
    public void EveryConfigClassConfiguresFromTheShippedData()
    {
        foreach (PropertyInfo p in typeof(ConfigManager).GetProperties().Where(p => typeof(BaseConfigVO).IsAssignableFrom(p.PropertyType)))
        {
            BaseConfigVO vo = (BaseConfigVO)p.GetValue(Configs);
            vo.Config();
            Assert.True(vo.LocalConfiged, p.Name);
        }
        Assert.True(TextItemManager.getInstance().GetText("diamond").Length > 0);
        Assert.True(GameConfig.GetChargeBtn(0, 3));
    }

    [Fact]
    public void AMissionsWavesStoriesEnemyInfoAndStarTimesAreReadAsTheFightReadsThem()
    {
        SubMissionData sub = Configs.MissionConfigClass.GetSubMissionData(1, 1);

        // FightManager: waves on '|', "delay;npc_x_y,npc_x_y", the npc id before the first '_'
        foreach (string wave in sub.enemy.Split('|'))
        {
            foreach (string enemy in wave.Split(';')[1].Split(','))
            {
                Assert.NotNull(Configs.NpcConfigClass.GetNpcData(int.Parse(enemy.Split('_')[0])));
            }
        }
        foreach (MStoryData story in sub.mStroy.Values)
        {
            Assert.NotEmpty(Configs.StoryConfigClass.GetStory(story.storyid));
        }
        Assert.NotEmpty(sub.mEnmeyInfo);
        foreach (KeyValuePair<int, MEnemyInfoData> info in sub.mEnmeyInfo)
        {
            Assert.Equal(info.Key, info.Value.round);
            Assert.NotNull(Configs.NpcConfigClass.GetNpcData(info.Value.npcid));
        }
        Assert.Equal(new[] { 1, 2, 3 }, sub.starDic.Keys.OrderBy(k => k));
        Assert.True(sub.starDic[1] >= sub.starDic[2] && sub.starDic[2] >= sub.starDic[3] && sub.starDic[1] <= sub.fight_time);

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

    [Fact]
    public void ASignKeyDayVipIsFoundAndAMissingOneGivesNull()
    {
        SignData sign = Configs.SignConfigClass.GetSignData("7-4");

        Assert.Equal(7, sign.day);
        Assert.Equal(4, sign.vip);
        Assert.Null(Configs.SignConfigClass.GetSignData("8-0"));
    }

    [Fact]
    public void AnItemIdResolvesToAPropOrAnEquipment()
    {
        Configs.ShopConfigClass.Config();
        int equipmentId = Configs.ShopConfigClass.GetAllEquipmentShopId()[0];

        Assert.IsType<PropData>(Configs.ItemsConfigClass.GetItemData(4005));
        Assert.Null(Configs.ItemsConfigClass.GetEquitmentData(4005));
        EquitmentData equipment = Configs.ItemsConfigClass.GetEquitmentData(equipmentId);
        Assert.Equal(2, equipment.type);
        Assert.NotEmpty(equipment.baseprops);
        Assert.Null(Configs.ItemsConfigClass.GetItemData(1));
    }

    [Fact]
    public void AFormatTextGetsItsValueFilled()
    {
        string text = string.Format(TextItemManager.getInstance().GetText("lottery_hint_get_hint"), "钻石x50");

        Assert.Contains("钻石x50", text);
        Assert.DoesNotContain("{0}", text);
    }

    [Fact]
    public void ARandomNameIsAConfiguredFamilyNameAndGivenName()
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(ConfigManager.LoadText("randomname_conf"));
        List<string> first = xml.SelectNodes("config/first/field").Cast<XmlNode>().Select(n => n.Attributes["name"].Value).ToList();
        List<string> last = xml.SelectNodes("config/last/field").Cast<XmlNode>().Select(n => n.Attributes["name"].Value).ToList();

        for (int i = 0; i < 20; i++)
        {
            string name = RandomNameManager.getInstance().GetName();
            Assert.Contains(first, f => name.StartsWith(f) && last.Contains(name.Substring(f.Length)));
        }
    }

    [Fact]
    public void TheBabiesAreTheHeroesMarkedAsBabyAndEveryLevelHasItsCost()
    {
        Assert.Equal(new[] { 3000004, 3000005, 3000006, 3000007 }, Configs.HeroConfigClass.GetBabysData().Select(h => h.id).OrderBy(id => id));
        Assert.Contains(Configs.GameConfigClass.GetBabyId(), Configs.HeroConfigClass.GetBabysData().Select(h => h.id));
        for (int level = 2; level <= 60; level++)
        {
            Assert.NotNull(Configs.GameConfigClass.GetUpdateCost(1, level));
        }
    }

    [Fact]
    public void GiftShopIdsAreANewListEachCall()
    {
        Configs.ChargeShopConfigClass.GetAllGiftShopId().Clear();

        Assert.NotEmpty(Configs.ChargeShopConfigClass.GetAllGiftShopId());
    }
}
