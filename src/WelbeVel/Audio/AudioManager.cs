/*
 * Plays one-shot sounds through one AudioSource per SoundType, created on first use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Audio
{
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// Holds one source per sound type, each added to this object, so a pitch set for one type
        /// leaves the other types alone.
        /// </summary>
        private readonly Dictionary<SoundType, AudioSource> _sources = new Dictionary<SoundType, AudioSource>();

        public void PlayOneShot(AudioClip clip, float volume, SoundType soundType, float pitch = 1f)
        {
            // A null clip plays nothing and creates no source.
            if (clip == null)
                return;

            AudioSource source;
            // A missing entry or a destroyed source (null in Unity's sense) gets a new
            // AudioSource, which replaces the entry.
            if (!_sources.TryGetValue(soundType, out source) || source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                _sources[soundType] = source;
            }
            // Pitch belongs to the whole source, so one-shots still playing on it change pitch
            // too.
            source.pitch = pitch;
            source.PlayOneShot(clip, volume);
        }
    }
}
