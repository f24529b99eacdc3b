// Stand-in for ArchimedsLab's MM package: only its namespace, which the game names but does not use.
namespace ArchimedsLab.MM
{
    internal static class Namespace { }
}
