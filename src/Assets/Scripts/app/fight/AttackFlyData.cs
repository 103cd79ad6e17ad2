/// <summary>
/// 受击表现: how a hit moves the one it lands on. hitType 0: hit on the spot; 1: knocked back.
/// </summary>
public class AttackFlyData
{
	public int hitType;
	public float distance;
}
