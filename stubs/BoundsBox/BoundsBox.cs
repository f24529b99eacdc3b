// Stand-in for TelveVan's BoundsBox: only its namespace, which the game names in a using but does not use.
namespace TelveVan.BoundsBox
{
    internal static class Namespace { }
}
