/// <summary>
/// 子弹特效上的触发器: 与技能特效的一样, 碰到角色时回调它的 id; 子弹的半径在它的特效上设定
/// </summary>
public class BalliMessageReceiver : SkillMessageReceiver
{
}
