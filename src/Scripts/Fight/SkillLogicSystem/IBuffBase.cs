using UnityEngine;

/// <summary>
/// 技能附带的 buff: 目标身上挂着 buff 特效, 持续 param 秒(暂停时不计时); 目标的 AddBuff 每帧 Update, 结束后 Destroy
/// 配置里还没有哪种 bufftype 有自己的效果, 每种都是这样的定时 buff
/// </summary>
public class IBuffBase
{
    protected float mTime;
    protected float mParam;
    protected GameObject mFx;

    public static IBuffBase CreateBuff(int type, float param, GameObject fx, IFightModel target)
    {
        IBuffBase buff = new IBuffBase();
        buff.mParam = param;
        buff.mFx = fx;
        fx.transform.parent = target.GetModel().transform;
        fx.transform.localPosition = Vector3.zero;
        return buff;
    }

    /// <returns>false once the buff has lasted its time</returns>
    public virtual bool Update()
    {
        if (!IHelp.GetGamePause())
            mTime += Time.deltaTime;
        return mTime < mParam;
    }

    public virtual void Destroy()
    {
        if (mFx != null)
        {
            GameObjectTool.Destroy(mFx);
            mFx = null;
        }
    }
}
