/// <summary>Ticks the suit gift bag's countdown (SuitgiftbagController.Timer) once a second while its window is open.</summary>
public class SuitgiftMono : IMonoBase
{
	public override void Update()
	{
		base.Update();
		if (time >= 1f)
		{
			time -= 1f;
			SuitgiftbagController.getInstance().Timer();
		}
	}
}
