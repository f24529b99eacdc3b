// Stand-in for the Store library: only its namespace, which the game names in a using but does not use.
namespace Store
{
    internal static class Namespace { }
}
