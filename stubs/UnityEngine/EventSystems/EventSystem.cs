// Stand-in for Unity's EventSystem: only the current one is kept; the host delivers pointer events by calling the handlers.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }
    }
}
