using UnityEngine;

public class UIFightMono:IMonoBase
{
	public void Init() {
	}

	public override void Awake()
	{
	}
	
	// Use this for initialization
	public override void Start()
	{
        this.Started = true;
	}
	
	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		// The hero controller advances only through this per-frame call, after the base update.
		FightHeroController.getInstance().OnUpdate();
	}
	
	public override void OnDestroy ()
	{
	}
}
