/*
 * An enemy convoy truck. It spawns the ConvoyTruck model whatever ID is passed and puts it on the
 * Enemy layer.
 */
using UnityEngine;
using WelbeVel.Utility;

public class EnemyConvoy : EnemyTankAI {


    protected override void SetShipLayer(GameObject go)
    {
        go.SetLayerRecursively(LayerMask.NameToLayer("Enemy"));
    }

    public override void SpawnShip(string ID)
    {
        base.SpawnShip("ConvoyTruck");
    }
}
