/*
 * Drives a single projectile effect that is spawned at the caster on the first active frame and
 * then steered every frame toward the main role on the flat XZ plane. Init captures the start
 * position, facing, speed, attack value and hit-fly data from the caster. Update spawns and moves
 * the effect, and the effect's BalliMessageReceiver calls TriggerEnterCallBack on contact. The
 * behaviour ends by asking FightSkillManager to destroy it on a BASEHERO hit, on timeout, or when
 * no main role exists, and OnDestroy then releases the effect.
 */
using UnityEngine;

/// <summary>
/// 类型0配置单颗子弹飞向目标必然会击中
/// </summary>
public class SkillMonoType0 : ISkillMono
{
    int state = -1;
    /// <summary>
    /// Lifetime limit compared against the inherited time counter; reaching 4 ends the projectile
    /// even if it never hits.
    /// </summary>
    float mContinueTime = 4f;


    //消息特效对象
    GameObject mEffect;
    bool mAttackEffectPlayed;

    int mCamp;
    float mSpeed;
    Vector3 mStartPos;
    Vector3 mStartForward;

    int mAttack;

    AttackFlyData flydata;

    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mCamp = mAttackModel.camp;
        // hurtparam holds the travel speed here; float.Parse throws on a non-numeric value.
        mSpeed = float.Parse(data.hurtparam);
        // The spawn point is lifted 0.5 above the caster's position.
        mStartPos = model.GetPosition() + new Vector3(0f, 0.5f, 0f);
        mStartForward = model.GetModel().transform.forward;
        mAttack = model.attack;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(mSkillData.hitType[0]));
        state = 0;
        time = 0;
    }

    /// <summary>
    /// Only models whose type is BASEHERO take damage and stop the projectile; contact with
    /// anything else lets it fly on. The damage is passed as the negative attack value.
    /// </summary>
    void TriggerEnterCallBack(int id)
    {
        IFightModel _model = FightManager.GetInstance().GetModelById(id);
        if (_model != null && _model.type == (int)SubType.BASEHERO)
        {
            if (mSkillData != null)
            {
                _model.SetDamageAction(mAttackModelPosition, -mAttack, false, true, flydata);
            }

            state = -1;
            time = 0f;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
            return;
        if (time >= mContinueTime)
        {
            //时间超时直接消除
            state = -1;
            time = 0f;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }

        if (state == 0)
        {
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;

                // mAttackEffectPlayed is already set, so an empty effect path leaves mEffect null,
                // and the behaviour then only waits for the timeout or a missing main role.
                if (mSkillData.effect == string.Empty)
                    return;

                string _effectPath = mSkillData.effect;
                string abName = ComTool.GetABNameByPath(_effectPath);
                Object _effect = IResManager.Instance.GetRes(_effectPath, abName);

                mEffect = GameObjectTool.Instantiate(_effect);
                mEffect.gameObject.SetActive(false);
                mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                mEffect.transform.position = mStartPos;
                mEffect.transform.forward = mStartForward;
                mEffect.GetComponent<BalliMessageReceiver>().SetCallBack(TriggerEnterCallBack, null);
                mEffect.gameObject.SetActive(true);
            }
            else
            {
                IFightModel mainRole = FightManager.GetInstance().GetMainRole();
                if (mainRole == null)
                {
                    state = -1;
                    time = 0f;
                    FightSkillManager.GetInstance().DestroyBehavior(this);
                    return;
                }

                if (mEffect != null)
                {
                    // Height is dropped so the projectile turns only around the vertical axis. If
                    // the flattened vector is zero, the previous facing is kept, since normalizing
                    // zero gives zero. Example: mSpeed 10 with a deltaTime of 0.02 moves it 0.2
                    // units along the new forward this frame.
                    Vector3 _dir = mainRole.GetModel().transform.localPosition - mEffect.transform.localPosition;
                    _dir.y = 0;
                    _dir.Normalize();

                    if (_dir != Vector3.zero)
                        mEffect.transform.forward = _dir;

                    mEffect.transform.position += (mEffect.transform.forward * mSpeed * Time.deltaTime);
                }
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;

        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }
}
