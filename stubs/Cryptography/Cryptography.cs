// Stand-in for the Cryptography library: only its namespace, which the game names in a using but does not use.
namespace Cryptography
{
    internal static class Namespace { }
}
