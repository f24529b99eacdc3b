// The start: plays the engine's part, loads the start-up scene and runs frames until the menu scene is active.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Points the data folder at ".gamedata" under the working directory, registers the scenes and
/// loads scene 0. It then runs frames until the active scene is named "GUI", printing the loading
/// bar on the way. Finally it reports the menu MenuManager opened and returns 0 only if there is
/// one.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.DataFolder = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Step();

        var slider = UnityEngine.Object.FindObjectOfType<Slider>();
        float shown = -1f;
        bool started = EngineHost.RunUntil(() =>
        {
            // Prints when the bar rose at least 0.1 since the last print, or once on reaching 1.
            // Because shown starts at -1, a first value of 0 prints.
            if (slider && slider.value >= shown + 0.1f || slider && slider.value == 1f && shown < 1f)
            {
                shown = slider.value;
                Console.WriteLine($"[frame {Time.frameCount,4}, {Time.time:0.00}s] loading bar {slider.value:0.00}");
            }
            return SceneManager.GetActiveScene().name == "GUI";
        });
        Console.WriteLine(started ? $"Scene 1 \"{SceneManager.GetActiveScene().name}\" is active at {Time.time:0.00}s." : "The menu scene never became active.");
        var menu = started ? WelbeVel.UI.MenuManager.Instance.currentMenu : null;
        if (menu != null) Console.WriteLine($"MenuManager opened its StartupMenu: \"{menu.Id}\" ({menu.Name}).");
        EngineHost.Reset();
        return menu != null ? 0 : 1;
    }
}
