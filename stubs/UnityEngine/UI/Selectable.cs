// Stand-in for Unity UI's UIBehaviour and Selectable: a UI component that can be made interactable or not.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }
}
