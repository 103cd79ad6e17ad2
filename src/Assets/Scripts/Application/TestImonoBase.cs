/*
 * IMonoBase subclass whose lifecycle overrides only forward to the base implementations, adding no
 * behavior.
 */
using UnityEngine;

public class TestImonoBase : IMonoBase
{

    public override void Awake()
    {
        base.Awake();

    }



    public override void Start()
    {
        base.Start();


    }



    public override void Update()
    {
        base.Update();

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
