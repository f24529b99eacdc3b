// Stand-in for the Second.Input library: the game names its namespace and calls nothing in it.
namespace Second.Input
{
    internal static class Namespace { }
}
