/*
 * Sound channels; AudioManager keeps one AudioSource for each of them.
 */
namespace WelbeVel.Audio
{
    public enum SoundType
    {
        Music,
        FX,
        UI
    }
}
