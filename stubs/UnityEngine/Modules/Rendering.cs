// Stand-in for Unity's rendering types (Texture, Texture2D, Sprite, Shader, Material, Mesh, MeshFilter, renderers, Cloth, Gizmos, QualitySettings, SystemInfo): plain state the code sets and reads; QualitySettings go back to their defaults on a quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The texture format and mip chain arguments are ignored here, while Unity uses them to
        /// set up the texture's pixel storage; only the width and height are kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.values) values[kv.Key] = kv.Value;
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }

        T Get<T>(string key, T fallback) { return values.TryGetValue(key, out var v) && v is T t ? t : fallback; }

        public void SetColor(string name, Color value) { values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_Offset"] = value; }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] Color[] m_Colors = new Color[0];
        [SerializeField] Vector2[] m_UV = new Vector2[0];
        [SerializeField] Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] int[] m_Triangles = new int[0];
        [SerializeField] Bounds m_Bounds;

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(m_UV2); } set { m_UV2 = Copy(value); } }
        /// <summary>
        /// In Unity, assigning triangles recalculates the bounds. Here the bounds change only
        /// through the bounds setter or RecalculateBounds.
        /// </summary>
        public int[] triangles { get { return Copy(m_Triangles); } set { m_Triangles = Copy(value); } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        /// <summary>
        /// Empty here. In Unity it marks the mesh for frequent updates.
        /// </summary>
        public void MarkDynamic() { }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] Rendering.ShadowCastingMode m_CastShadows = Rendering.ShadowCastingMode.On;
        [NonSerialized] Material instance;
        [NonSerialized] bool seen;

        static Renderer() { Engine.FixedStep += UpdateVisibility; }

        // As Unity does when it renders: the renderer's object hears OnBecameVisible / OnBecameInvisible when it comes into or goes out of an enabled camera's view.
        static void UpdateVisibility()
        {
            var cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
            foreach (var r in FindObjectsOfType<Renderer>())
            {
                // Here a renderer counts as seen when its transform's position passes Camera.Sees,
                // checked once per fixed step. Unity tests the renderer's bounds against each
                // camera as it renders.
                bool now = r.m_Enabled && cameras.Any(c => c.Sees(r.transform.position));
                if (now == r.seen) continue;
                r.seen = now;
                r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }

        public Rendering.ShadowCastingMode shadowCastingMode { get { return m_CastShadows; } set { m_CastShadows = value; } }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        // Reading material gives this renderer its own copy of the first shared material, as Unity does.
        public Material material
        {
            get
            {
                var shared = sharedMaterial;
                if (shared == null || ReferenceEquals(shared, instance)) return shared;
                instance = new Material(shared) { name = shared.name + " (Instance)" };
                m_Materials[0] = instance;
                return instance;
            }
            set { sharedMaterial = value; instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Cloth : Component
    {
        /// <summary>
        /// Does nothing here. In Unity it stops the cloth from reacting to the transform's latest
        /// movement.
        /// </summary>
        public void ClearTransformMotion() { }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing here, while Unity shows the icon in the scene view.
        /// </summary>
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        internal static void Reset() { antiAliasing = 0; masterTextureLimit = 0; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Here it is a lowercase hex SHA-1 of the machine name, so it is the same for every run on
        /// one machine. Unity takes it from the platform's device identifiers.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
