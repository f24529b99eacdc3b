// Stand-in for Unity's UnityEngine.Audio namespace, named by a using in src/EVP/GroundMaterialManager.cs that uses nothing from it.
namespace UnityEngine.Audio
{
    internal static class Namespace { }
}
