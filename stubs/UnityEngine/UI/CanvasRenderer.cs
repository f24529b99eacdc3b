// Stand-in for Unity's CanvasRenderer: the colour and material a UI element is drawn with.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color colorValue = Color.white;
        Material materialValue;

        public void SetColor(Color color) { colorValue = color; }
        public Color GetColor() { return colorValue; }
        public void SetMaterial(Material material, Texture texture) { materialValue = material; }
    }
}
