/*
 * Holds one instance of each config table behind a lazily created singleton and loads each table's
 * XML text from Resources in Init, leaving the parsing to the tables. Init has to run before any
 * table getter, because a getter parses whatever text it was handed.
 */
using UnityEngine;

public class ConfigManager
{
    private static ConfigManager mInstance;

    public static ConfigManager Instance
    {
        get
        {
            // Created on first access; every later access returns the same object, so each table's
            // parsed cache lasts for the whole run.
            if (mInstance == null)
            {
                mInstance = new ConfigManager();
            }
            return mInstance;
        }
    }

    public SignConfigVO SignConfigClass { get; } = new SignConfigVO();
    public TaskConfigVO TaskConfigClass { get; } = new TaskConfigVO();
    public SMissionConfigVO SMissionConfigClass { get; } = new SMissionConfigVO();
    public ShopConfigVO ShopConfigClass { get; } = new ShopConfigVO();
    public SkillConfigVO SkillConfigClass { get; } = new SkillConfigVO();
    public StoryConfigVO StoryConfigClass { get; } = new StoryConfigVO();
    public RankConfigVO RankConfigClass { get; } = new RankConfigVO();

    public ItemsConfigVO ItemsConfigClass { get; } = new ItemsConfigVO();
    public HeroConfigVO HeroConfigClass { get; } = new HeroConfigVO();
    public OccConfigVO OccConfigClass { get; } = new OccConfigVO();
    public NpcConfigVO NpcConfigClass { get; } = new NpcConfigVO();
    public ChargeConfigVO ChargeConfigClass { get; } = new ChargeConfigVO();
    public ChargeShopConfigVO ChargeShopConfigClass { get; } = new ChargeShopConfigVO();
    public GameConfigVO GameConfigClass { get; } = new GameConfigVO();
    public VipConfigVO VipConfigClass { get; } = new VipConfigVO();
    public MissionConfigVO MissionConfigClass { get; } = new MissionConfigVO();
    public MissionLabelConfigVO MissionLabelConfigClass { get; } = new MissionLabelConfigVO();
    public MoneyConfigVO MoneyConfigClass { get; } = new MoneyConfigVO();
    public UserGuideConfigVO UserGuideConfigClass { get; } = new UserGuideConfigVO();
    public BaseConfigVO AIConfigClass { get; } = new BaseConfigVO("ai_conf");
    public BaseConfigVO ActionDetailConfigClass { get; } = new BaseConfigVO("actiondetail_conf");

    // hands every config class its text; each parses it in Config(), at first use
    public void Init()
    {
        // These seven are assigned through their own property types, so a class that declares its
        // own XmlName and Data gets those members used; a BaseConfigVO reference, as in the loop
        // below, would reach BaseConfigVO's members instead.
        SignConfigClass.Data = LoadText(SignConfigClass.XmlName);
        TaskConfigClass.Data = LoadText(TaskConfigClass.XmlName);
        SMissionConfigClass.Data = LoadText(SMissionConfigClass.XmlName);
        ShopConfigClass.Data = LoadText(ShopConfigClass.XmlName);
        SkillConfigClass.Data = LoadText(SkillConfigClass.XmlName);
        StoryConfigClass.Data = LoadText(StoryConfigClass.XmlName);
        RankConfigClass.Data = LoadText(RankConfigClass.XmlName);

        // Everything listed here is reached as BaseConfigVO, so it has to be a table that uses the
        // base XmlName and Data.
        BaseConfigVO[] others = { ItemsConfigClass, HeroConfigClass, OccConfigClass, NpcConfigClass, ChargeConfigClass,
            ChargeShopConfigClass, GameConfigClass, VipConfigClass, MissionConfigClass, MissionLabelConfigClass,
            MoneyConfigClass, UserGuideConfigClass, AIConfigClass, ActionDetailConfigClass };
        foreach (BaseConfigVO vo in others)
        {
            vo.Data = LoadText(vo.XmlName);
        }
    }

    public static string LoadText(string xmlName)
    {
        // Reads force/config/<xmlName> from a Resources folder as a TextAsset; the asset must
        // exist, because its text is read without a check.
        TextAsset ta = Resources.Load("force/config/" + xmlName, typeof(TextAsset)) as TextAsset;
        return ta.text;
    }
}
