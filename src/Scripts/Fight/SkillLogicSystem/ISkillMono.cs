using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能逻辑模型的基类: FightSkillManager 每次出手创建一个, 每帧驱动(基类的 Update 累加 time), 直到 DestroyBehavior
/// </summary>
public class ISkillMono : IMonoBase
{
    protected SkillData mSkillData;

    //出手的角色
    protected IFightModel mAttackModel;

    //出手时角色的位置(受击的来源)
    protected Vector3 mAttackModelPosition;

    //各阶段的时长: 0 出手, 1 伤害
    protected Dictionary<int, float> mFrameDic;

    public virtual void Init(SkillData data, IFightModel model)
    {
        mSkillData = data;
        mAttackModel = model;
        // The position is taken at cast time, so later movement of the caster does not move the
        // hit source.
        mAttackModelPosition = model.GetPosition();
        mFrameDic = data.frame;
        // time restarts at zero on every Init.
        time = 0f;
    }
}
