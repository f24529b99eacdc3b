// Stand-in for Hedgehog Team's EasyTouch: only its namespace, which the game names but does not use.
namespace HedgehogTeam.EasyTouch
{
    internal static class Namespace { }
}
