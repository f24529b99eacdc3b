/*
 * Runs the startup scene until the GUI scene is active, checking that the loading bar stays low
 * during the logo and later fills. It also checks that secure prefs are kept over a restart and
 * that a plain pref keeps its value after its plain copy is deleted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartupTests : GameRun
{
    [Fact]
    public void TheStartFillsTheBarAndOpensTheMenuScene()
    {
        SceneManager.LoadScene(0);
        EngineHost.Step();
        var slider = Object.FindObjectOfType<Slider>();
        var seen = new List<(float time, float value)>();
        Assert.True(EngineHost.RunUntil(() =>
        {
            // A missing slider is recorded as full.
            seen.Add((Time.time, slider ? slider.value : 1f));
            return SceneManager.GetActiveScene().name == "GUI";
        }, 2000));

        var logo = seen.FindAll(s => s.time < Scenes.LogoTime);
        // Over the logo time the bar stays at or below 0.6, ending between 0.55 and 0.6.
        Assert.InRange(logo[logo.Count - 1].value, 0.55f, 0.6f);
        Assert.All(logo, s => Assert.True(s.value <= 0.6f));
        Assert.Contains(seen, s => s.value == 1f);
        Assert.False(SceneManager.GetSceneByName("Startup").isLoaded);
    }

    [Fact]
    public void SecurePrefsSurviveARestart()
    {
        Start();
        SecurePlayerPrefs.SetInt("Gold", 250);
        SecurePlayerPrefs.SetString("Name", "Captain");

        Restart();

        Assert.Equal(250, SecurePlayerPrefs.GetInt("Gold"));
        Assert.Equal("Captain", SecurePlayerPrefs.GetString("Name"));
    }

    [Fact]
    public void APlainPrefIsReadOnceThenKeptEncrypted()
    {
        Start();
        PlayerPrefs.SetInt("Legacy", 7);
        Assert.Equal(7, SecurePlayerPrefs.GetInt("Legacy", 3));

        PlayerPrefs.DeleteKey("Legacy");
        // The value survives with the plain key gone, so the first read kept its own copy.
        Assert.Equal(7, SecurePlayerPrefs.GetInt("Legacy", 3));
    }
}
