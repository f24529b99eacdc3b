// Stand-in for Unity's UnityEngine.Serialization namespace, named by a using in src/TrackMovement.cs and src/WelbeVel/InfoScreens/Impl/InfoScreen.cs that use nothing from it.
namespace UnityEngine.Serialization
{
    internal static class Namespace { }
}
