// Jobs 31-33: enemies, allies, their behaviour trees and the bomber fight in mission 1, from the start.
using System;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

public class EnemyTests : GameRun, IDisposable
{
    readonly StringWriter log = new StringWriter();
    GameObject player;

    // Starts the game, picks mission 1 on the given difficulty and runs until its scenes are in.
    void StartMission(int difficulty = 0)
    {
        Start();
        Console.SetOut(log);
        int done = 0;
        System.Action onDone = () => done++;
        LoadInScenes.OnDoneHandler += onDone;
        EventManager.SetCampain(0);
        EventManager.SetMission(1);
        EventManager.SetDifficulty(difficulty);
        LoadInScenes.Instance.StartScenes();
        Assert.True(EngineHost.RunUntil(() => done == 1, 600));
        LoadInScenes.OnDoneHandler -= onDone;
        EngineHost.Run(5);
        player = GameObject.FindWithTag("Player");
    }

    static void Seconds(float seconds) { EngineHost.Run((int)(seconds * 60)); }
    static GameObject Find(string prefix) { return UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.parent == null && t.name.StartsWith(prefix)).gameObject; }
    static Health HealthOf(string prefix) { return Find(prefix).GetComponent<Health>(); }

    void IDisposable.Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
        Assert.True(!log.ToString().Contains("Exception"), log.ToString());
    }

    // Moves the player to a place, as sailing there would, and returns its hull's health after the given seconds.
    float LossAt(Vector3 at, float seconds)
    {
        var hull = player.GetComponent<Health>();
        hull.ResetHealth();
        player.transform.position = at;
        Seconds(seconds);
        return hull.StartHealth - hull.CurrentHealth;
    }

    [Fact]
    public void EnemyTanksAndTheGroundGunRegisterDriveTheirPathsAndFireAtThePlayerInRangeTheConvoyDrives()
    {
        // On Hard enemies have half again their health and damage, and lead the player.
        StartMission(2);
        var invader = Find("EnemyTank");
        var patrol = Find("PatrolTank");
        var convoy = Find("AllyConvoy");
        Assert.Equal(150, HealthOf("EnemyTank").StartHealth);
        Assert.Equal(150, HealthOf("GroundGun").StartHealth);
        Assert.Equal(300, HealthOf("AllyConvoy").StartHealth);
        Assert.Equal(10, invader.GetComponent<EVP.VehicleController>().maxSpeedForward);
        Assert.Equal(2, invader.GetComponents<EnemyFireable>().Length);
        Assert.Equal(7, GameObject.Find("HUD/Radar/Map").GetComponentsInChildren<UnityEngine.UI.Image>().Length);

        // They make for the fight position and along the patrol route; the convoy for its waypoint.
        player.GetComponent<Health>().StartHealth = 100000; player.GetComponent<Health>().ResetHealth(); // outlives the drive: a death would now show the defeat screen, which pauses the game
        Seconds(10);
        Assert.InRange(invader.transform.position.z, 500, 850);
        Assert.InRange(patrol.transform.position.z, 690, 850);
        Assert.InRange(convoy.transform.position.z, -250, 400);

        // Out of range nothing fires; in front of a tank or the ground gun the player is hit.
        Assert.Equal(0, LossAt(new Vector3(0, 0, 0), 3));
        Assert.True(LossAt(invader.transform.position + invader.transform.forward * 100, 5) > 0);
        var gun = Find("GroundGun").transform;
        Assert.Equal(4, gun.GetComponentsInChildren<Gun>().Length);
        var loss = LossAt(gun.position + new Vector3(0, 0, 100), 2.5f);
        Assert.Equal(0, loss % (20 * 1.5f / 2 / 2), 3);
        Assert.True(loss > 0);

        // The convoy's bar falls when it is hit.
        var bar = GameObject.Find("HUD/Convoy/ConvoyBar/Fill").GetComponent<UnityEngine.UI.Image>();
        HealthOf("AllyConvoy").Damage(150);
        Assert.Equal(0.75f, bar.fillAmount, 3);
    }
}
