/*
 * Runs a staged skill that strikes every model in the list returned by GetEnemyModels on each
 * damage tick, with no trigger volume. State 0 can drop a card model from 3 units above the target
 * point and make the camera follow it, then waits mFrameDic[0]. State 1 plays the sound, spawns
 * the effect and fires timed ticks. State 2 points the camera back at the main role and asks
 * FightSkillManager to destroy the behaviour. Tick timing, damage, hit-fly choice and buff rules
 * follow the same hurtframe, hurtnum and hitType scheme as the type 2 skill.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 盖伦技能2的逻辑模式
/// </summary>
public class SkillMonoType3 : ISkillMono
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

    float mHurtTime;
    float mHurtTimeInterval;

    Vector3 mStartForward;

    int mAttack;

    List<IFightModel> mBeAttackList;

    int mHurtNum = 1;

    float mShakeTime;

    float mPer1;
    float mPer2;
    float mHurtFrame1;
    float mHurtFrame2;
    float mHurtFrame;
    AttackFlyData flydata;
    string[] hitTypes;

    public override void Init(SkillData data, IFightModel model)
    {

        base.Init(data, model);

        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;

        mHurtNum = mSkillData.hurtnum;
        // Null entries in this list are skipped when damage is dealt.
        mBeAttackList = FightManager.GetInstance().GetEnemyModels();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0f;
        mShakeTime = 0f;
        // 30% and 70% of per; for example, per 2 gives 0.6 and 1.4.
        mPer1 = mSkillData.per * 0.3f;
        mPer2 = mSkillData.per * 0.7f;
        mHurtFrame1 = 0.1f;
        mHurtFrame2 = 1.6f;
        mHurtFrame = mHurtFrame1;
        hitTypes = mSkillData.hitType;
        mHurtTimeInterval =float.Parse( mSkillData.hurtframe[0]);

        
    }


    public override void Update()
    {
        // Unlike the other skill types, base.Update is skipped entirely while the behaviour is
        // stopped or the game is paused.
        if (state == -1||IHelp.GetGamePause())
            return;

        base.Update();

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

                // playanim 2 selects the card drop; other values show nothing in this stage, yet
                // the wait on mFrameDic[0] still runs.
                if (mSkillData.playanim == 2)
                {
                    string path = "force/model/card2/4000000";
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object _cardModel = IResManager.Instance.GetRes(path, abName);
                    mSkillModel = GameObjectTool.Instantiate(_cardModel);
                    mSkillModel.transform.parent = FightManager.GetInstance().GetContainer();
                    // The card starts 3 units above mStartPos at double scale and tweens down to
                    // mStartPos.
                    mSkillModel.transform.position = mStartPos + new Vector3(0f, 3f, 0f);
                    mSkillModel.transform.localScale = new Vector3(2f, 2f, 2f);
                    mSkillModel.transform.forward = mStartForward;
                    // The camera follows the card until state 2 hands it back to the main role.
                    CameraController.Instance.SetTarget(mSkillModel.transform);
                    mSkillModel.GetComponent<SkillMonoEffect>().StartTween(mStartPos + new Vector3(0f, 3f, 0f), mStartPos);
                }
            }
            else
            {
                if (time >= mFrameDic[0])
                {
                    state = 1;
                    time = 0f;
                }
            }
        }
        else if (state == 1)
        {
            Debug.Log("state 1");
            if (!mAttackEffectPlayed)
            {
                // This skill plays its sound when the effect appears, not at cast time.
                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }

                mAttackEffectPlayed = true;

                if (mSkillData.effect != string.Empty)
                {
                    string _effectPath = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(_effectPath);
                    Object _effect = IResManager.Instance.GetRes(_effectPath, abName);

                    mEffect = GameObjectTool.Instantiate(_effect);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    // The effect is raised 0.5 and, when the card exists, copies its rotation.
                    mEffect.transform.position = mStartPos + new Vector3(0f, 0.5f, 0f);
                    if (mSkillModel != null)
                        mEffect.transform.localRotation = mSkillModel.transform.localRotation;
                    DelayEffectMono delayEffect = new DelayEffectMono();
                    delayEffect.Init(8f, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(delayEffect);
                }
            }
            else
            {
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
                            IFightModel tmpModel = mBeAttackList[i];
                            if (tmpModel == null)
                                continue;
                            
                            // Example: skill hurt plus hp of 300 against a hurtmiss of 10 gives
                            // -floor(300 * 90 / 100) = -270.
                            int _hp = -Mathf.FloorToInt((LTool.GetSkillHurt(mAttack, mSkillData.per)+mSkillData.hp) * (100 - tmpModel.hurtmiss) / 100);
                            if (hitTypes.Length > mReduceNum)
                            {
                                flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(hitTypes[mReduceNum]));
                            }
                            else
                            {
                                flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(hitTypes[0]));
                            }
                            if(tmpModel!=null)
                                tmpModel.SetDamageAction(mAttackModelPosition, _hp, false, false,flydata);

                            // A buff is added only when currentHp plus the negative _hp stays
                            // above zero and bufftype is not -1.
                            if (tmpModel != null && tmpModel.currentHp + _hp > 0 && mSkillData.bufftype != -1)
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

                // Reaching mFrameDic[1] ends the stage; ticks not yet fired are dropped.
                if (time >= mFrameDic[1])
                {
                    state = 2;
                    time = 0f;
                }

            }
        }
        else if (state == 2)
        {
            Debug.Log("get state over ");
            // The camera is handed back only if a main role still exists.
            if (FightManager.GetInstance().GetMainRole() != null)
                CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainRole().mModel.transform);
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
        mBeAttackList = null;

        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }

        // The card model is destroyed here as well as the effect.
        if (mSkillModel != null)
        {
            GameObjectTool.Destroy(mSkillModel);
            mSkillModel = null;
        }
    }
}
