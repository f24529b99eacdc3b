// Stand-in for Unity's UnityEngine.SerializeField.
namespace UnityEngine
{
    public sealed class SerializeField : System.Attribute
    {
    }
}
