/*
 * Runs a staged healing skill for the player's side. Init fixes the target list to the main hero,
 * plus the baby when one exists. State 0 plays sound and animation and waits mFrameDic[0]; state 1
 * spawns the effect and heals in timed ticks; state 2 asks FightSkillManager to destroy the
 * behaviour. Each tick adds hp scaled from the target's maxHp and may attach a buff first. The
 * tick countdown driven by hurtnum and hurtframe matches the damage skills, and camera shake fires
 * once on its own timer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 类型4 为主角一方恢复生命的技能逻辑
/// </summary>
public class SkillMonoType4 : ISkillMono
{


    int state = -1;

    bool mAttackPlayed;

    //消息特效对象
    GameObject mEffect;
    GameObject mSkillModel;

    bool mAttackEffectPlayed;

    bool mShakePlayed;

    bool mHurtPlayed;

    Vector3 mStartPos;

    int mCamp;

    Vector3 mStartForward;

    int mAttack;

    List<IFightModel> mBeAttackList;

    int mHurtNum = 1;

    float mShakeTime;

    float mHurtTime;
    float mHurtTimeInterval;

    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);

        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;

        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = new List<IFightModel>();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0f;
        mShakeTime = 0f;
        // The targets are fixed at cast time; models that appear later are not healed.
        mBeAttackList.Add(FightManager.GetInstance().GetMainHero());
        if (FightManager.GetInstance().GetBaby()!=null)
        {
            mBeAttackList.Add(FightManager.GetInstance().GetBaby());
        }
        // The first heal waits hurtframe[0] seconds after state 1 spawns its effect.
        mHurtTimeInterval = float.Parse(mSkillData.hurtframe[0]);
    }

    
    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
            return;

        mShakeTime += Time.deltaTime;
        if (mShakeTime > mSkillData.shakedelay && !mShakePlayed)
        {
            mShakePlayed = true;
            if (mSkillData.shaketype != string.Empty)
                CameraController.Instance.Shake(mSkillData.shaketype, mSkillData.shaketime, mSkillData.shakesize);
        }

        if (state == 0)
        {
            if (!mAttackPlayed)
            {
                mAttackPlayed = true;
                // The cast sound always plays when set; skillsound needs playanim 1 and a BASEHERO
                // or ACTIVEBOSS caster.
                if (mSkillData.sound!= string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }

                if (mSkillData.playanim == 1)
                {
                    mAttackModel.PlaySkill();
                    if (mAttackModel.type == (int)SubType.BASEHERO || mAttackModel.type == (int)SubType.ACTIVEBOSS)//如果是英雄或者boss出手
                    {
                        if(mSkillData.skillsound!=string.Empty)
                            FightSoundManager.Instance.PlaySound(mSkillData.skillsound);
                    }
                }
            }
            else
            {
                // State 1 begins once the inherited time counter reaches mFrameDic[0].
                if (time >= mFrameDic[0])
                {
                    state = 1;
                    time = 0f;
                }
            }
        }
        else if (state == 1)
        {
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;

                if (mSkillData.effect != string.Empty)
                {
                    string _effectPath = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(_effectPath);
                    Object _effect = IResManager.Instance.GetRes(_effectPath, abName);
                    
                    mEffect = GameObjectTool.Instantiate(_effect);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    if (mAttackModel != null)
                    {
                        mEffect.transform.localRotation = mAttackModel.GetModel().transform.localRotation;
                    }
                    // The effect is also registered through a DelayEffectMono created with 8.
                    DelayEffectMono delayEffect = new DelayEffectMono();
                    delayEffect.Init(8f, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(delayEffect);
                }
            }
            else
            {
                // Heal ticks start on the frame after the effect spawns.
                mHurtTime += Time.deltaTime;
                if (!mHurtPlayed && mHurtTime >= mHurtTimeInterval)
                {
                    //受击动作播放 实际被击打事件
                    int mReduceNum = mSkillData.hurtnum - mHurtNum;
                    if (mHurtNum > 1)
                    {
                        mHurtNum--;
                        mHurtTime = 0f;
                        if (mSkillData.hurtframe.Length > mReduceNum + 1)
                        {
                            mHurtTimeInterval = float.Parse(mSkillData.hurtframe[mReduceNum + 1]);
                        }
                    }
                    else
                    {
                        mHurtPlayed = true;
                        mHurtTime = 0f;
                    }

                    if (mSkillData != null)
                    {
                        for (int i = 0; i < mBeAttackList.Count; i++)
                        {

                            // The heal is positive and comes from the target's own maxHp: maxHp
                            // 1000, per 0.1 and hp 50 give floor(100 + 50) = 150.
                            int _hp = Mathf.FloorToInt(mBeAttackList[i].maxHp * mSkillData.per + mSkillData.hp);
                            // The buff check reads currentHp before AddHp, and the buff is added
                            // before the heal is applied.
                            if (mBeAttackList[i].currentHp + _hp > 0 && mSkillData.bufftype != -1)
                            {
                                string path = mSkillData.buffmodel;
                                string abName = ComTool.GetABNameByPath(path);
                                UnityEngine.Object bufffxprefab = IResManager.Instance.GetRes(path, abName);
                                GameObject bufffx = GameObjectTool.Instantiate(bufffxprefab);
                                IBuffBase mBuff = IBuffBase.CreateBuff(mSkillData.bufftype, float.Parse(mSkillData.hurtparam), bufffx, mBeAttackList[i]);
                                mBeAttackList[i].AddBuff(mBuff);
                            }
                            mBeAttackList[i].AddHp(_hp);
                        }
                    }

                }

                // Reaching mFrameDic[1] ends healing even if ticks remain.
                if (time >= mFrameDic[1])
                {
                    state = 2;
                    time = 0f;
                }
            }
        }
        else if (state == 2)
        {
            state = -1;
            time = 0f;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        mBeAttackList.Clear();
        mBeAttackList = null;

        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }
}
