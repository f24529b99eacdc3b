// Stand-in for Unity's Canvas and CanvasGroup, and Unity UI's CanvasScaler (whose scale the scene sets on its transform). There is no layout pass, so ForceUpdateCanvases has nothing to update.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : EventSystems.UIBehaviour { }
}
