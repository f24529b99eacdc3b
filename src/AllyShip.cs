/*
 * An allied ship. Start skips the base start, registers as an ally, spawns the model named by
 * TankType, and puts it on the Ally layer.
 */
using UnityEngine;
using WelbeVel.Utility;

public class AllyShip : Enemy
{


    protected override void Start()
    {
        EventManager.RegisterAlly(transform);

        SpawnShip(TankType.ToString());
    }



    protected override void SetShipLayer(UnityEngine.GameObject go)
    {
        go.SetLayerRecursively(LayerMask.NameToLayer("Ally"));
    }
}
