using UnityEngine;

/// <summary>
/// 技能模型(天降的卡牌)上的动画: 从 from 落到 to
/// </summary>
public class SkillMonoEffect : MonoBehaviour
{
    public float tweenTime = 0.5f;

    public void StartTween(Vector3 from, Vector3 to)
    {
        transform.position = from;
        iTween.MoveTo(gameObject, iTween.Hash("position", to, "time", tweenTime, "easetype", "linear"));
    }
}
