/*
 * Follows the same lifecycle as the type 0 projectile, but the effect flies in a straight line
 * along the caster's facing captured at Init and never turns. TriggerEnterCallBack damages and
 * ends the behaviour on contact with any model from a different camp, so allies pass through. The
 * behaviour also ends when the inherited time counter reaches mContinueTime, and OnDestroy
 * destroys the spawned effect.
 */
using UnityEngine;

/// <summary>
/// 类型1 盖伦的普通攻击模型
/// </summary>
public class SkillMonoType1 : ISkillMono
{
    int state = -1;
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
        // hurtparam is the speed in units per second along mStartForward; for example, 8 with a
        // deltaTime of 0.02 advances 0.16 per frame.
        mSpeed = float.Parse(data.hurtparam);
        mStartPos = model.GetPosition() + new Vector3(0f, 0.5f, 0f);
        mStartForward = model.GetModel().transform.forward;
        mAttack = model.attack;
        state = 0;
        time = 0;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(int.Parse(mSkillData.hitType[0]));
    }

    /// <summary>
    /// The mSkillData check means a contact reported after OnDestroy has cleared it deals no
    /// damage.
    /// </summary>
    void TriggerEnterCallBack(int id)
    {
        IFightModel _model = FightManager.GetInstance().GetModelById(id);
        if (_model != null && _model.camp != mCamp)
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
        if(time >= mContinueTime)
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

                // An empty effect path leaves mEffect null; the flag is already set, so nothing
                // moves and only the timeout ends the behaviour.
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
                if(mEffect != null)
                    mEffect.transform.position += (mEffect.transform.forward * mSpeed * Time.deltaTime);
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
