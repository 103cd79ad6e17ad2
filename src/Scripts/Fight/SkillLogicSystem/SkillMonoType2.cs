/*
 * Runs a staged area skill in three states. State 0 plays the cast sound and animation and waits
 * mFrameDic[0]; state 1 spawns up to three effects and deals damage in timed ticks; state 2 asks
 * FightSkillManager to destroy the behaviour. Targets are collected by the main effect's
 * SkillMessageReceiver, whose enter and exit callbacks keep mBeAttackList holding the enemy-camp
 * models currently inside it. Each tick damages every listed model, picks hit-fly data for that
 * tick from hitType, and may attach a buff. Camera shake runs alongside the states on its own
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 盖伦技能1的逻辑模型
/// </summary>
public class SkillMonoType2 : ISkillMono
{
    int state = -1;

    bool mAttackPlayed;

    //消息特效对象
    GameObject mEffect;
    bool mAttackEffectPlayed;

    bool mShakePlayed;

    bool mHurtPlayed;

    Vector3 mStartPos;

    int mCamp;

    /// <summary>
    /// Seconds since the last damage tick, and the wait before the next one, taken from hurtframe.
    /// </summary>
    float mHurtTime;
    float mHurtTimeInterval;

    Vector3 mStartForward;

    int mAttack;

    List<IFightModel> mBeAttackList;

    /// <summary>
    /// Ticks still to fire; counts down from hurtnum.
    /// </summary>
    int mHurtNum = 1;

    float mShakeTime;

    AttackFlyData flydata;
    string[] hitTypes;

    GameObject mEffect1;
    GameObject mEffect2;

    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);

        // The effect origin sits hurtdistance ahead of the attacker; for position (0,0,0), forward
        // (0,0,1) and hurtdistance 2 it is (0,0,2).
        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;

        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = new List<IFightModel>();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0f;
        mShakeTime = 0f;
        hitTypes = mSkillData.hitType;
        // The first tick waits hurtframe[0]; later waits come from the following hurtframe
        // entries.
        mHurtTimeInterval = float.Parse(mSkillData.hurtframe[0]);
    }

    void TriggerEnterCallBack(int id)
    {
        IFightModel _model = FightManager.GetInstance().GetModelById(id);
        // Only enemy-camp models are added, each at most once, so a model that re-enters is not
        // hit twice per tick.
        if (_model != null && _model.camp != mCamp && !mBeAttackList.Contains(_model))
            mBeAttackList.Add(_model);
    }

    void TriggerExitCallBack(int id)
    {
        IFightModel _model = FightManager.GetInstance().GetModelById(id);
        if (_model != null && _model.camp != mCamp && mBeAttackList.Contains(_model))
            mBeAttackList.Remove(_model);
    }

    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
            return;
        // The shake timer runs only while the behaviour is active and unpaused. It fires at most
        // once, after shakedelay has passed, and only if shaketype is set.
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

                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }

                // skillsound plays only when playanim is 1 and the attacker is a BASEHERO or
                // ACTIVEBOSS.
                if (mSkillData.playanim == 1)
                {
                    mAttackModel.PlaySkill();
                    if (mAttackModel.type == (int)SubType.BASEHERO || mAttackModel.type == (int)SubType.ACTIVEBOSS)//如果是英雄或者boss出手
                    {
                        if (mSkillData.skillsound != string.Empty)
                            FightSoundManager.Instance.PlaySound(mSkillData.skillsound);
                    }
                }
            }
            else
            {
                // The wait is checked from the frame after the sound and animation start.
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
                    mEffect.GetComponent<SkillMessageReceiver>().SetCallBack(TriggerEnterCallBack, TriggerExitCallBack);

                    // The main effect is also handed to a DelayEffectMono created with 8 and
                    // registered with FightSkillManager.
                    DelayEffectMono delayEffect = new DelayEffectMono();
                    delayEffect.Init(8f, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(delayEffect);

                }
                if (mSkillData.effect1 != string.Empty)
                {


                    string _effectPath = mSkillData.effect1;
                    string abName = ComTool.GetABNameByPath(_effectPath);
                    Object _effect = IResManager.Instance.GetRes(_effectPath, abName);
                    if (_effect == null)
                    {
                        Debug.LogError("skill lost path:" + _effectPath);
                        // This return leaves Update with mAttackEffectPlayed already set, so
                        // effect2 is not spawned for this cast.
                        return;
                    }

                    mEffect1 = GameObjectTool.Instantiate(_effect);
                    // With no effect1parent, the effect sits at mStartPos in the fight container;
                    // otherwise it is attached to the named child of the attacker's model at zero
                    // offset and rotation.
                    if (mSkillData.effect1parent == string.Empty)
                    {
                        mEffect1.transform.parent = FightManager.GetInstance().GetContainer();
                        mEffect1.transform.position = mStartPos;
                    }

                    else if (mAttackModel != null)
                    {
                        Transform skillParent = mAttackModel.GetModel().transform.FindChild(mSkillData.effect1parent);
                        mEffect1.transform.parent = skillParent;
                        mEffect1.transform.localPosition = Vector3.zero;
                        mEffect1.transform.localRotation = Quaternion.identity;
                    }

                    DelayEffectMono delayEffect = new DelayEffectMono();
                    delayEffect.Init(8f, mEffect1);
                    FightSkillManager.GetInstance().AddDelayEffect(delayEffect);


                }
                if (mSkillData.effect2 != string.Empty)
                {


                    string _effectPath = mSkillData.effect2;
                    string abName = ComTool.GetABNameByPath(_effectPath);
                    Object _effect = IResManager.Instance.GetRes(_effectPath, abName);
                    if (_effect == null)
                    {
                        Debug.LogError("skill lost path:" + _effectPath);
                        return;
                    }

                    mEffect2 = GameObjectTool.Instantiate(_effect);
                    if (mSkillData.effect2parent == string.Empty)
                    {
                        mEffect2.transform.parent = FightManager.GetInstance().GetContainer();
                        mEffect2.transform.position = mStartPos;
                    }
                    else if (mAttackModel != null)
                    {
                        Transform skillParent = mAttackModel.GetModel().transform.FindChild(mSkillData.effect2parent);
                        mEffect2.transform.parent = skillParent;
                        mEffect2.transform.localPosition = Vector3.zero;
                        mEffect2.transform.localRotation = Quaternion.identity;
                    }

                    DelayEffectMono delayEffect = new DelayEffectMono();
                    delayEffect.Init(8f, mEffect2);
                    FightSkillManager.GetInstance().AddDelayEffect(delayEffect);


                }
            }
            else
            {
                // Ticks and the move to state 2 begin on the frame after the effects spawn.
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
                            Debug.Log("mHurtTimeInterval :" + mHurtTimeInterval);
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

                            // Example: if skill hurt plus hp is 200 and hurtmiss is 25, _hp is
                            // -floor(200 * 75 / 100) = -150.
                            int _hp = -Mathf.FloorToInt((LTool.GetSkillHurt(mAttack, mSkillData.per) + mSkillData.hp) * (100 - mBeAttackList[i].hurtmiss) / 100);
                            // The hitType entry at mReduceNum chooses the hit-fly data for this
                            // tick, falling back to entry 0 when the array is shorter.
                            if (hitTypes.Length > mReduceNum)
                            {
                                flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(hitTypes[mReduceNum]));
                            }
                            else
                            {
                                flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(hitTypes[0]));
                            }

                            mBeAttackList[i].SetDamageAction(mAttackModelPosition, _hp, false, false, flydata);

                            // A buff is added only when currentHp plus the negative _hp, read
                            // after SetDamageAction, stays above zero and bufftype is not -1.
                            // hurtparam is passed to the buff as a float.
                            if (mBeAttackList[i].currentHp + _hp > 0 && mSkillData.bufftype != -1)
                            {
                                string path = mSkillData.buffmodel;
                                string abName = ComTool.GetABNameByPath(path);
                                UnityEngine.Object bufffxprefab = IResManager.Instance.GetRes(path, abName);
                                GameObject bufffx = GameObjectTool.Instantiate(bufffxprefab);
                                IBuffBase mBuff = IBuffBase.CreateBuff(mSkillData.bufftype, float.Parse(mSkillData.hurtparam), bufffx, mBeAttackList[i]);
                                mBeAttackList[i].AddBuff(mBuff);
                            }
                        }
                    }

                }

                // Reaching mFrameDic[1] ends the damage stage even if ticks remain; those ticks
                // never fire.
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

        // Only mEffect is destroyed here; mEffect1 and mEffect2 stay with their DelayEffectMono.
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }

}
