/*
 * A friendly convoy truck. Whatever ID is passed, it spawns the ConvoyTruck model, registers
 * itself with the EventManager as an ally, and puts its model on the Ally layer.
 */
using UnityEngine;
using WelbeVel.Utility;

public class AllyConvoy : EnemyTankAI {


    protected override void InitializeShip(ShipObject obj)
    {
        base.InitializeShip(obj);
        // Runs after the base setup and reads stats from ShipData rather than EnemyData. If that
        // cast fails, shipData becomes null and the speed and health set below are skipped.
        shipData = obj.ShipData as EnemyShipData;
        if (shipData != null)
        {
            difficultyModifier = GetDifficultyModifier();
            setVehicleStats.PassVehicleSpeed(shipData.Speed);
            Health h = GetComponent<Health>();
            h.StartHealth = shipData.Health * difficultyModifier;
            h.ResetHealth();
        }
    }

    public override void SpawnShip(string ID)
    {
        base.SpawnShip("ConvoyTruck");
    }
    protected override void Register()
    {
        EventManager.RegisterAlly(transform);
    }
    protected override void SetShipLayer(GameObject go)
    {
        go.SetLayerRecursively(LayerMask.NameToLayer("Ally"));
    }
}
