/*
 * A singleton controller opens the fight HUD (UIFight) and registers a UIFightMono with
 * SceneScriptManager. Its public methods all forward to mFight, so they work only between InitUI
 * and DestroyUI. UIFight reads its nodes once in OnInit and builds the hero portraits from
 * FightManager's main hero and other fighting models. Each OnUpdate call syncs the boss bar, then
 * ticks the skill cooldown and the countdown; while IHelp's pause or fight-over flag is set, both
 * stand still. When the countdown reaches zero, it calls FightManager.FightLose.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight HUD (UIFight): the fight's time counting down (the fight is lost when it runs out), the stars kept by
/// the time used, the section's title, the fighting heroes' portraits (a tap on a live reserve hero makes him the main
/// hero), the boss's hp bar, and the attack, skill and pause buttons. While it is open a UIFightMono calls its OnUpdate
/// every frame.
/// </summary>
public class FightHeroController : IController
{
    private UIFight mFight;
    private UIFightMono mMono;
    static FightHeroController _self = null;

    public static FightHeroController getInstance()
    {
        if (_self == null)
        {
            _self = new FightHeroController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/fightui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        // mFight is assigned before base.InitUI, so a forwarding call made during the window's
        // OnInit already finds it.
        mFight = new UIFight();
        base.InitUI(mFight);
        mMono = new UIFightMono();
        mMono.ClassName = "UIFightMono";
        mMono.Init();
        // The per-frame driver is registered only after the window exists, so its calls find the
        // HUD already built.
        SceneScriptManager.Reg(mMono);
    }

    /// <summary>The guide's first fight: the HUD without a time limit.</summary>
    public void InitFirstUI()
    {
        // Same path as InitUI; the countdown stays off (mTimeRun false) until some caller calls
        // SetFightTime.
        InitUI();
    }

    /// <summary>The guide's second fight: the HUD without a time limit.</summary>
    public void InitSecondUI()
    {
        InitUI();
    }

    public void OnUpdate()
    {
        mFight.OnUpdate();
    }

    /// <summary>A section's time, and the seconds within which each star (1..3) is kept.</summary>
    public void SetFightTime(int time, Dictionary<int, int> starDic)
    {
        mFight.SetFightTime(time, starDic);
    }

    /// <summary>A label round's time (no stars).</summary>
    public void SetFightTime(int time)
    {
        // A null star table hides the stars and leaves mFightStars empty, so GetFightStar returns
        // 0 for label rounds.
        mFight.SetFightTime(time, null);
    }

    public void SetTitleHide()
    {
        mFight.SetTitleHide();
    }

    public void ShowBossHp(int npcId, int maxHp)
    {
        mFight.ShowBossHp(npcId, maxHp);
    }

    /// <summary>The main hero changed.</summary>
    public void SetHeroData()
    {
        mFight.SetHeroData();
    }

    /// <summary>The main hero died, others live: the player picks the next one.</summary>
    public void SelectHeroDie(int id)
    {
        mFight.SelectHeroDie(id);
    }

    public void Relive()
    {
        mFight.Relive();
    }

    public void ShowDanger(bool show)
    {
        mFight.ShowDanger(show);
    }

    /// <summary>The stars still kept.</summary>
    public int GetFightStar()
    {
        return mFight.GetFightStar();
    }

    /// <summary>The seconds used of the time.</summary>
    public int GetUseTime()
    {
        return mFight.GetUseTime();
    }

    /// <summary>The seconds used in all the label fight's rounds.</summary>
    public int GetUseLabelTime()
    {
        return mFight.GetUseLabelTime();
    }

    public override void DestroyUI()
    {
        // The driver is unregistered before mFight is dropped, so no later frame reaches the HUD
        // through it.
        SceneScriptManager.UnReg(mMono);
        mMono = null;
        mFight = null;
        base.DestroyUI();
    }
}

/// <summary>The fight HUD.</summary>
public class UIFight : UIBase
{
    // seconds a star blinks before it is lost
    private const int StarDangerTime = 5;

    private UILabel mTimeLabel;
    private GameObject mStars;
    private GameObject mTitle;
    private GameObject mDanger;
    private GameObject mBoss;
    private AsynTexture mSkillIcon;
    private UISprite mSkillCd;
    private List<Transform> mHeroSlots;

    private List<FightHeroSelect> mSelects;
    private List<FightStar> mFightStars = new List<FightStar>();
    private BossHpData mBossHp;
    private int mBossHpShown;

    private bool mTimeRun;
    private int mFightTime;
    private float mLeftTime;
    // the seconds used in the label rounds before this one
    private int mLabelTime;

    private float mSkillCdTime;
    private float mSkillCdMax;

    public override void OnInit()
    {
        base.OnInit();
        // Every FindChild path must exist in the view, or opening the HUD throws here.
        mTimeLabel = transform.FindChild("time").GetComponent<UILabel>();
        mStars = transform.FindChild("stars").gameObject;
        mTitle = transform.FindChild("title").gameObject;
        mDanger = transform.FindChild("danger").gameObject;
        mBoss = transform.FindChild("boss").gameObject;
        mSkillIcon = transform.FindChild("btnskill/icon").GetComponent<AsynTexture>();
        mSkillCd = transform.FindChild("btnskill/cd").GetComponent<UISprite>();

        transform.FindChild("title/chapter").GetComponent<UILabel>().text = FightManager.GetInstance().GetChapterName();
        transform.FindChild("title/section").GetComponent<UILabel>().text = FightManager.GetInstance().GetSectionName();

        mHeroSlots = new List<Transform>();
        // There are exactly three slots, hero1 to hero3; slot i shows mSelects[i], and OnClickHero
        // relies on this order.
        for (int i = 1; i <= 3; i++)
        {
            Transform slot = transform.FindChild("heros/hero" + i);
            mHeroSlots.Add(slot);
            UIEventListener.Get(slot.gameObject).onClick = OnClickHero;
        }
        InitSelects();

        UIEventListener.Get(transform.FindChild("btnattack").gameObject).onClick = OnClickAttack;
        UIEventListener.Get(transform.FindChild("btnskill").gameObject).onClick = OnClickSkill;
        UIEventListener.Get(transform.FindChild("btnpause").gameObject).onClick = OnClickPause;
    }

    /// <summary>The fighting heroes, the main hero first; a tried hero the player does not own is the one in the try-out.</summary>
    void InitSelects()
    {
        List<IFightModel> models = FightManager.GetInstance().GetOtherFightModels();
        // The main hero goes first, so the Count == 0 test below marks only it as fighting.
        models.Insert(0, FightManager.GetInstance().GetMainHero());
        List<NpcObject> npcs = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        mSelects = new List<FightHeroSelect>();
        foreach (IFightModel model in models)
        {
            NpcObject npc = npcs.Find(n => n.id == model.id);
            FightHeroSelect select = new FightHeroSelect();
            select.id = model.id;
            // A model that is not among the role's owned heroes is the try-out hero: its hero id
            // is the second dash-separated field of the try-use info, e.g. "3-205" gives 205.
            select.heroId = npc != null ? npc.npcId : int.Parse(FightManager.GetInstance().GetTryUseInfo().Split('-')[1]);
            select.isFight = mSelects.Count == 0 ? 1 : 0;
            select.isDie = model.IsDie() ? 1 : 0;
            select.icon = ConfigManager.Instance.HeroConfigClass.GetHeroData(select.heroId).icon;
            mSelects.Add(select);
        }
        ShowHeros();
    }

    void ShowHeros()
    {
        for (int i = 0; i < mHeroSlots.Count; i++)
        {
            Transform slot = mHeroSlots[i];
            // Slots beyond the number of fighting heroes are hidden, e.g. two heroes hide hero3.
            slot.gameObject.SetActive(i < mSelects.Count);
            if (i < mSelects.Count)
            {
                slot.FindChild("rolepic").GetComponent<AsynTexture>().SetData(mSelects[i].icon, Vector3.one);
                slot.FindChild("fight").gameObject.SetActive(mSelects[i].isFight == 1);
                slot.FindChild("die").gameObject.SetActive(mSelects[i].isDie == 1);
            }
        }
        FightHeroSelect fight = GetFightSelect();
        if (fight != null)
        {
            // The skill icon follows the main hero; when no portrait is marked fighting, the
            // previous icon stays.
            int skillId = ConfigManager.Instance.HeroConfigClass.GetHeroData(fight.heroId).skillId;
            mSkillIcon.SetData(ConfigManager.Instance.SkillConfigClass.GetSkillData(skillId).icon, Vector3.one);
        }
    }

    /// <summary>The main hero's portrait; none while the main hero lies dead.</summary>
    FightHeroSelect GetFightSelect()
    {
        return mSelects.Find(s => s.isFight == 1);
    }

    public void SetHeroData()
    {
        int mainId = FightManager.GetInstance().GetMainHero().id;
        foreach (FightHeroSelect select in mSelects)
        {
            // Each portrait is compared against the current main hero's id, so only that one gets
            // the fight mark.
            select.isFight = select.id == mainId ? 1 : 0;
        }
        ShowHeros();
        ShowDanger(false);
    }

    public void SelectHeroDie(int id)
    {
        // The id must belong to one of the fighting heroes; otherwise select is null.
        FightHeroSelect select = mSelects.Find(s => s.id == id);
        select.isDie = 1;
        select.isFight = 0;
        ShowHeros();
        ShowDanger(true);
    }

    public void Relive()
    {
        foreach (FightHeroSelect select in mSelects)
        {
            // Reviving clears every death flag; SetHeroData then re-marks the main hero and hides
            // the danger sign.
            select.isDie = 0;
        }
        SetHeroData();
    }

    public void ShowDanger(bool show)
    {
        mDanger.SetActive(show);
    }

    public void SetTitleHide()
    {
        mTitle.SetActive(false);
    }

    public void SetFightTime(int time, Dictionary<int, int> starDic)
    {
        // Before the counters are reset, the time used in the previous round is added to the label
        // total. For example, a 60 s round left at 45 s adds 15; on the first call both counters
        // are 0, so it adds 0.
        mLabelTime += GetUseTime();
        mFightTime = time;
        mLeftTime = time;
        mTimeRun = true;
        mTimeLabel.gameObject.SetActive(true);
        mTimeLabel.text = IHelp.GetTimeFormal(time);

        mStars.SetActive(starDic != null);
        mFightStars.Clear();
        if (starDic != null)
        {
            foreach (KeyValuePair<int, int> star in starDic)
            {
                Transform root = mStars.transform.FindChild("star" + star.Key);
                root.gameObject.SetActive(true);
                // overTime is a remaining-time mark. For example, with time 120 and star 3 kept
                // within 60 s, overTime is 60, and the danger mark is 65 remaining seconds.
                int overTime = time - star.Value;
                mFightStars.Add(FightStar.CreatStar(root, overTime, overTime + StarDangerTime));
            }
        }
    }

    public int GetFightStar()
    {
        return mFightStars.FindAll(s => s.Alive()).Count;
    }

    public int GetUseTime()
    {
        // The result is truncated to whole seconds, e.g. 90 − 30.7 = 59.3 gives 59.
        return (int)(mFightTime - mLeftTime);
    }

    public int GetUseLabelTime()
    {
        return mLabelTime + GetUseTime();
    }

    public void ShowBossHp(int npcId, int maxHp)
    {
        if (mBossHp == null)
        {
            mBossHp = BossHpData.CreatBossHp(mBoss, npcId, maxHp);
        }
        else
        {
            mBossHp.ReSetBoss(npcId, maxHp);
        }
        mBossHpShown = maxHp;
    }

    public void OnUpdate()
    {
        if (mBossHp != null)
        {
            IFightModel boss = FightManager.GetInstance().GetMainBoss();
            // Hp is pushed to the bar only when it changes; mBossHpShown starts at maxHp, so a
            // full-hp boss costs nothing.
            if (boss != null && boss.currentHp != mBossHpShown)
            {
                mBossHpShown = boss.currentHp;
                mBossHp.ChangeHp(boss.currentHp);
            }
            mBossHp.OnUpdate();
        }

        // The boss bar keeps updating during pause or after the fight ends, but the cooldown and
        // the countdown freeze.
        if (IHelp.GetGamePause() || IHelp.GetFightOver())
        {
            return;
        }
        if (mSkillCdTime > 0)
        {
            mSkillCdTime -= Time.deltaTime;
            // The fill is the remaining fraction, e.g. 2 s left of an 8 s cd gives 0.25; Clamp01
            // keeps it at 0 once the time goes negative.
            mSkillCd.fillAmount = Mathf.Clamp01(mSkillCdTime / mSkillCdMax);
        }
        if (mTimeRun)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                // Remaining time is clamped to 0 and the clock stops, so the label and the stars
                // get 0 first and FightLose runs once, at the end of this frame.
                mLeftTime = 0;
                mTimeRun = false;
            }
            mTimeLabel.text = IHelp.GetTimeFormal((int)mLeftTime);
            foreach (FightStar star in mFightStars)
            {
                star.SetTime((int)mLeftTime);
            }
            if (!mTimeRun)
            {
                FightManager.GetInstance().FightLose();
            }
        }
    }

    void OnClickHero(GameObject go)
    {
        // The tapped slot's index in mHeroSlots is the portrait's index in mSelects.
        FightHeroSelect select = mSelects[mHeroSlots.IndexOf(go.transform)];
        if (select.isDie == 1 || select.isFight == 1)
        {
            return;
        }
        FightHeroSelect fight = GetFightSelect();
        // -1 stands for "no current main hero" when the main hero lies dead; otherwise the current
        // main hero's id is passed.
        FightManager.GetInstance().ChangeMainRole(fight != null ? fight.id : -1, select.id);
    }

    void OnClickAttack(GameObject go)
    {
        CommandManager.GetInstance().Attack();
    }

    /// <summary>The main hero's skill, once its cooldown (the skill's cd) is over: its banner, then the cast.</summary>
    void OnClickSkill(GameObject go)
    {
        // The skill is refused during its cooldown or while the main hero is dead; the dead check
        // also keeps GetFightSelect from returning null below.
        if (mSkillCdTime > 0 || FightManager.GetInstance().GetMainHero().IsDie())
        {
            return;
        }
        HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(GetFightSelect().heroId);
        mSkillCdMax = ConfigManager.Instance.SkillConfigClass.GetSkillData(hero.skillId).cd;
        // The cooldown starts at the tap, before the banner plays, and only ticks in unpaused
        // frames.
        mSkillCdTime = mSkillCdMax;
        FightSkillController.getInstance().SetSkill(hero.skillId, hero.modelicon);
        FightSkillController.getInstance().InitUI();
    }

    void OnClickPause(GameObject go)
    {
        FightPauseController.getInstance().InitUI();
    }

    public override void Destroy()
    {
        if (mBossHp != null)
        {
            // The boss bar cleans up its own parts before base.Destroy destroys the window's root.
            mBossHp.OnDestroy();
        }
        base.Destroy();
    }
}
