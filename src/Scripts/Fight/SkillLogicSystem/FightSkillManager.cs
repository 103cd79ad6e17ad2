/*
 * Creates and tracks the frame-driven objects of a fight. PlaySkill builds the behaviour class for
 * the skill's configured type, initialises it with the caster and registers it with
 * SceneScriptManager. PlayEffect spawns an effect object under a parent and registers a
 * DelayEffectMono timed by mEffectTime. Both kinds stay in lists, so DestroyBehavior can
 * unregister one behaviour and Unload can unregister all of them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗中的技能: 每次出手按技能的类型(clientType)创建 SkillMonoType 逻辑模型, 由 SceneScriptManager 每帧驱动直到
/// DestroyBehavior; 定时消失的特效(DelayEffectMono)也在这里登记; 离开战斗时 Unload 全部清掉
/// </summary>
public class FightSkillManager
{
    /// <summary>
    /// Created on the first GetInstance call and reused after that.
    /// </summary>
    private static FightSkillManager _self = null;

    public static FightSkillManager GetInstance()
    {
        if (_self != null) return _self;
        _self = new FightSkillManager();
        return _self;
    }

    //普通特效播放后消失的时间, 与技能特效相同
    private float mEffectTime = 8f;

    private List<ISkillMono> mBehaviors = new List<ISkillMono>();
    private List<DelayEffectMono> mDelayEffects = new List<DelayEffectMono>();

    public void Init()
    {
        mBehaviors = new List<ISkillMono>();
        mDelayEffects = new List<DelayEffectMono>();
    }

    public void PlaySkill(int skillId, IFightModel caster)
    {
        SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData(skillId);
        ISkillMono behavior = null;
        // Each type from 0 to 4 has its own behaviour class; Init runs before Reg, so the
        // behaviour is registered only once it holds its data and caster.
        switch (data.type)
        {
            case 0: behavior = new SkillMonoType0(); break;
            case 1: behavior = new SkillMonoType1(); break;
            case 2: behavior = new SkillMonoType2(); break;
            case 3: behavior = new SkillMonoType3(); break;
            case 4: behavior = new SkillMonoType4(); break;
        }
        behavior.Init(data, caster);
        mBehaviors.Add(behavior);
        SceneScriptManager.Reg(behavior);
    }

    public void DestroyBehavior(ISkillMono behavior)
    {
        //UnReg 调用 OnDestroy
        if (mBehaviors.Remove(behavior))
            SceneScriptManager.UnReg(behavior);
    }

    public void AddDelayEffect(DelayEffectMono effect)
    {
        mDelayEffects.Add(effect);
        SceneScriptManager.Reg(effect);
    }

    public void PlayEffect(Vector3 pos, Transform parent, string path)
    {
        GameObject go = GameObjectTool.Instantiate(IResManager.Instance.GetRes(path, ComTool.GetABNameByPath(path)));
        go.transform.parent = parent;
        go.transform.localPosition = pos;

        DelayEffectMono delayEffect = new DelayEffectMono();
        delayEffect.Init(mEffectTime, go);
        AddDelayEffect(delayEffect);
    }

    public void Unload()
    {
        for (int i = 0; i < mBehaviors.Count; i++)
            SceneScriptManager.UnReg(mBehaviors[i]);
        mBehaviors.Clear();

        for (int i = 0; i < mDelayEffects.Count; i++)
            SceneScriptManager.UnReg(mDelayEffects[i]);
        mDelayEffects.Clear();
    }
}
