// Stand-in for the VGCharts library: only its namespace, which the game names in a using but does not use.
namespace VGCharts
{
    internal static class Namespace { }
}
