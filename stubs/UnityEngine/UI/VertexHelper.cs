// Stand-in for Unity UI's UIVertex and VertexHelper: the vertices a Graphic builds for its mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();

        public void Clear() { verts.Clear(); }
        public void AddVert(UIVertex v) { verts.Add(v); }
    }
}
