/*
 * Inspector property attribute that tags a field with an AudioType, exposed as Soundtype.
 */
using UnityEngine;

namespace WelbeVel.Audio
{
    public class AudioMenuAttribute : PropertyAttribute
    {
        public readonly AudioType Soundtype;

        public AudioMenuAttribute(AudioType soundtype)
        {
            Soundtype = soundtype;
        }
    }
}
