// Stand-in for JetBrains.Annotations: only its namespace, which the game names in a using but does not use.
namespace JetBrains.Annotations
{
    internal static class Namespace { }
}
