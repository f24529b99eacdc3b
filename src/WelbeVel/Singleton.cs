/*
 * The name the game's callers use for WelbeVel.Common.Singleton, which holds the implementation.
 */
namespace WelbeVel
{
    public abstract class Singleton<T> : Common.Singleton<T> where T : Singleton<T>
    {
    }
}
