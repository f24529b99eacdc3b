/*
 * Serializable sound settings: a clip with a volume limited to 0–1 in the inspector, the same clip
 * keyed by a string id, id lists grouped by SoundType or by scene name, and an enable flag with a
 * Min/Max range that starts at 0 to 1.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using WelbeVel.Serialize;
using Debug = UnityEngine.Debug;

namespace WelbeVel.Audio
{
    [Serializable]
    public class SoundTypeList
    {
        public SoundType SoundType;
        public SoundIdSettings[] AudioSettings;
    }




    [Serializable]
    public class SoundIdSettings : SoundClipSettings
    {
        public string id;
    }




    [Serializable]
    public class SoundClipSettings
    {
        public AudioClip AudioClip;
        [Range(0, 1)] public float volume = 1;
    }




    [Serializable]
    public class MinMax
    {
        public bool Enable;
        public float Min;
        public float Max = 1;
    }




    public class SceneAudio
    {
        public string SceneName;
        public SoundIdSettings[] AudioSettings;
    }
}
