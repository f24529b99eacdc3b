// Test helper: a fresh start of the game on the engine stand-in, with its own data folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameRun : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameRun()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = DataFolder;
        Scenes.Register();
    }

    // Runs the start-up scene until the menu scene is active, as the example does.
    protected void Start()
    {
        SceneManager.LoadScene(0);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "GUI", 2000));
    }

    // Quits and starts the game again on the same data folder.
    protected void Restart()
    {
        EngineHost.Reset();
        Start();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }
}
