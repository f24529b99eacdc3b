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

    [Fact]
    public void EnemyTanksAndTheGroundGunRegisterDriveTheirPathsAndFireAtThePlayerInRangeTheConvoyDrives()
    {
        StartMission();
        var invader = Find("EnemyTank");
        var patrol = Find("PatrolTank");
        var convoy = Find("AllyConvoy");
        Assert.Equal(100, HealthOf("EnemyTank").StartHealth);
        Assert.Equal(100, HealthOf("PatrolTank").StartHealth);
        Assert.Equal(10, invader.GetComponent<EVP.VehicleController>().maxSpeedForward);
        Assert.Equal(2, invader.GetComponents<EnemyFireable>().Length);
        Seconds(10);
        Console.Out.Flush();
        Assert.True(invader.transform.position.z < 850, invader.transform.position.ToString());
        Assert.True(patrol.transform.position.z < 850, patrol.transform.position.ToString());
        Assert.True(convoy.transform.position.z > -250, convoy.transform.position.ToString());

        var hull = player.GetComponent<Health>();
        var full = hull.CurrentHealth;
        player.transform.position = invader.transform.position + invader.transform.forward * 100;
        Seconds(5);
        Assert.True(hull.CurrentHealth < full, hull.CurrentHealth + " " + full);
    }
}
