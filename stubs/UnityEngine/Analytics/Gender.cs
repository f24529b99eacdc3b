// Stand-in for Unity Analytics' Gender.
namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }
}
