// The engine stand-in's own host API (not a Unity class): registers scenes and assets, sets the data folder and steps frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Registers the code that builds a scene's objects, as its scene file would, under its build index and name.
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            Engine.registered.RemoveAll(r => r.index == buildIndex || r.name == name);
            Engine.registered.Add(new Engine.Registered { index = buildIndex, name = name, build = build });
        }

        public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }

        // The folder behind Application.persistentDataPath; PlayerPrefs are read again from it.
        public static string DataFolder
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; PlayerPrefs.Reload(); }
        }

        public static IList<string> OpenedUrls { get { return Application.openedUrls; } }

        public static void Step(float deltaTime = 1f / 60f) { Engine.Step(deltaTime); }

        public static void Run(int frames, float deltaTime = 1f / 60f) { for (int i = 0; i < frames; i++) Engine.Step(deltaTime); }

        // Steps frames until the condition holds; false when it still doesn't after maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Engine.Step(deltaTime);
            }
            return condition();
        }

        // The application loses or regains focus, or is paused or resumed, as the device does it.
        public static void SetFocus(bool hasFocus) { Engine.SendApplicationMessage("OnApplicationFocus", new object[] { hasFocus }); }
        public static void SetPause(bool paused) { Engine.SendApplicationMessage("OnApplicationPause", new object[] { paused }); }

        // Ends the running game as a quit would: OnApplicationQuit, every object destroyed (and what the teardown creates), scenes unloaded, time back to 0, quality settings back to their defaults, PlayerPrefs read again from the file.
        public static void Reset() { Engine.Reset(); }
    }
}
