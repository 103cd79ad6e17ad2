/*
 * Destroys an effect after a delay: `time`, reset in Init, counts up until it reaches the delay;
 * then the script unregisters itself, and OnDestroy destroys the effect unless it is already gone.
 */
using UnityEngine;

/// <summary>
/// 特效延时消失: 过了设定的秒数销毁特效(技能可能已先销毁了它)
/// </summary>
public class DelayEffectMono : IMonoBase
{
    float mDelay;
    GameObject mEffect;

    public void Init(float delay, GameObject effect)
    {
        mDelay = delay;
        mEffect = effect;
        // Resetting time makes the delay count from this call.
        time = 0f;
    }

    public override void Update()
    {
        base.Update();
        if (time >= mDelay)
            SceneScriptManager.UnReg(this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }
}
