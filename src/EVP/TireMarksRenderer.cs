using UnityEngine;

namespace EVP
{
    public partial class TireMarksRenderer : MonoBehaviour
    {
        public enum Mode { PressureAndSkid, PressureOnly }

        public Mode mode = Mode.PressureAndSkid;
        public int maxMarks = 1024;
        public float minDistance = 0.1f;
        public float groundOffset = 0.02f;
        public float textureOffsetY = 0.05f;
        public float fadeOutRange = 0.5f;
        public float pressureBoost = 0.0f;
        public Material material;

        // one tire contact sample; posl/posr are the segment's left and right edges
        class MarkPoint
        {
            public Vector3 pos;
            public Vector3 normal;
            public Vector4 tangent;
            public Vector3 posl;
            public Vector3 posr;
            public float intensity;
            public int lastIndex;
        }

        MarkPoint[] m_markPoints;
        int m_markCount;
        int m_markArraySize;
        Vector3[] m_vertices;
        Vector3[] m_normals;
        Vector4[] m_tangents;
        Color[] m_colors;
        Vector2[] m_uvs;
        int[] m_triangles;
        Vector2[] m_values;
        int m_segmentCount;
        int m_segmentArraySize;
        bool m_segmentsUpdated;
        Mesh m_mesh;
        CommonTools.BiasLerpContext m_biasCtx = new CommonTools.BiasLerpContext();

        void OnEnable()
        {
            // keep tire effects in world coordinates
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;

            // add MeshFilter & MeshRenderer components
            var _meshFilter = gameObject.GetComponent<MeshFilter>();
            if (_meshFilter == null) _meshFilter = gameObject.AddComponent<MeshFilter>();

            var _meshRenderer = gameObject.GetComponent<MeshRenderer>();
            if (_meshRenderer == null)
            {
                _meshRenderer = gameObject.AddComponent<MeshRenderer>();
                _meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                _meshRenderer.material = material;
            }

            // ensure properties are valid
            if (maxMarks < 10) maxMarks = 10;

            // tire marks show gradually along it's length
            // keep a lot of data points for a fade out effect
            m_markPoints = new MarkPoint[maxMarks * 2];
            for (int i = 0, im = m_markPoints.Length;  i < im;  ++i)
                m_markPoints[i] = new MarkPoint ();

            m_markCount = 0;
            m_markArraySize = m_markPoints.Length;

            // four vertices per mark
            m_vertices = new Vector3[maxMarks * 4];
            m_normals = new Vector3[maxMarks * 4];
            m_tangents = new Vector4[maxMarks * 4];
            m_colors = new Color[maxMarks * 4];
            m_uvs = new Vector2[maxMarks * 4];
            // two triangles per segment, three index per triangle
            m_triangles = new int[maxMarks * 6];
            m_values = new Vector2[maxMarks];

            // initialize default data
            m_segmentCount = 0;
            m_segmentArraySize = maxMarks;
            m_segmentsUpdated = false;

            for (int i = 0; i < m_segmentArraySize; ++i)
            {
                // tiling and offset is set up for ideal texture layout
                m_uvs[i*4+0] = new Vector2(0f, textureOffsetY);
                m_uvs[i*4+1] = new Vector2(1f, textureOffsetY);
                m_uvs[i*4+2] = new Vector2(0f, 1.0f - textureOffsetY);
                m_uvs[i*4+3] = new Vector2(1f, 1.0f - textureOffsetY);

                m_triangles[i * 6 + 0] = i*4 + 0;
                m_triangles[i * 6 + 1] = i*4 + 2;
                m_triangles[i * 6 + 2] = i*4 + 1;
                m_triangles[i * 6 + 3] = i*4 + 2;
                m_triangles[i * 6 + 4] = i*4 + 3;
                m_triangles[i * 6 + 5] = i*4 + 1;
            }

            // create mesh
            m_mesh = new Mesh();
            m_mesh.MarkDynamic();
            m_mesh.vertices = m_vertices;
            m_mesh.normals = m_normals;
            m_mesh.tangents = m_tangents;
            m_mesh.colors = m_colors;
            m_mesh.triangles = m_triangles;
            m_mesh.uv = m_uvs;
            m_mesh.RecalculateBounds ();

            _meshFilter.mesh = m_mesh;
        }

        // allow inspector updates in play mode
        void OnValidate()
        {
            if (m_uvs != null)
            {
                for (int i = 0; i < m_uvs.Length / 4; ++i)
                {
                    m_uvs[i*4+0] = new Vector2(0f, textureOffsetY);
                    m_uvs[i*4+1] = new Vector2(1f, textureOffsetY);
                    m_uvs[i*4+2] = new Vector2(0f, 1.0f - textureOffsetY);
                    m_uvs[i*4+3] = new Vector2(1f, 1.0f - textureOffsetY);
                }
            }
            m_segmentsUpdated = true;
        }

        // add a mark to the tire tread render
        // the returned mark point index can be used to updated the tread rendering in following frames
        public int AddMark(Vector3 pos, Vector3 normal, float pressureRatio, float skidRatio, float width, int lastIndex)
        {
            if (!isActiveAndEnabled || m_markArraySize == 0)
                return -1;

            // boost tire pressure for visuals, emissive particles typically have high alpha values
            // this also makes the renderer shader has an expected alpha output
            pressureRatio = CommonTools.BiasedLerp (pressureRatio, 0.5f + pressureBoost * 0.5f, m_biasCtx);

            // mark alpha is deduced from tire pressure and tire skidding
            float alpha = 0;
            switch(mode)
            {
                case Mode.PressureAndSkid:
                    alpha = Mathf.Clamp01 (pressureRatio * skidRatio);
                    break;

                case Mode.PressureOnly:
                    alpha = Mathf.Clamp01 (pressureRatio);
                    break;
            }

            if (alpha <= 0.0f)
                return -1;
            else if (alpha > 1.0f)
                alpha = 1.0f;

            // move position above the ground with an offset
            var markPos = (pos + normal * groundOffset);

            // ignore new mark if not far enough, improve FPS
            if (lastIndex >= 0 && Vector3.Distance (markPos, m_markPoints [lastIndex % m_markArraySize].pos) < minDistance)
                return lastIndex;

            // store mark information
            var point = m_markPoints [m_markCount % m_markArraySize];
            point.pos = markPos;
            point.normal = normal;
            point.intensity = alpha;
            point.lastIndex = lastIndex;

            // if there's a previous mark and it's still in range, generate a visual segment with the last mark
            if (lastIndex >= 0 && lastIndex > m_markCount - m_markArraySize)
            {
                var last = m_markPoints [lastIndex % m_markArraySize];

                // calculate a tangent from mark position and normal
                var direction = point.pos - last.pos;
                var tangent = Vector3.Cross (direction, normal).normalized;
                var tangent4 = 0.5f * width * tangent;

                // create the segment
                point.posl = point.pos + tangent4;
                point.posr = point.pos - tangent4;
                point.tangent = new Vector4 (tangent.x, tangent.y, tangent.z, 1.0f);

                // start a new segment if the last one had ended a while ago
                if (last.lastIndex < 0)
                {
                    last.tangent = point.tangent;
                    last.posl = point.pos + tangent4;
                    last.posr = point.pos - tangent4;
                }

                AddSegment (last, point);
            }

            // increment time count
            ++m_markCount;

            return m_markCount - 1;
        }

        // clear markings
        public void Clear()
        {
            if (isActiveAndEnabled)
            {
                m_markCount = 0;
                m_segmentCount = 0;

                for (int i = 0, im = m_vertices.Length; i < im; ++i)
                    m_vertices [i] = Vector3.zero;
                m_mesh.vertices = m_vertices;

                m_segmentsUpdated = true;
            }
        }

        // create tire mark segments
        private void AddSegment(MarkPoint first, MarkPoint second)
        {
            // four vertices per segment
            int index = (m_segmentCount % m_segmentArraySize) * 4;

            m_vertices [index]   = first.posl;
            m_vertices [index+1] = first.posr;
            m_vertices [index+2] = second.posl;
            m_vertices [index+3] = second.posr;

            m_normals [index]   = first.normal;
            m_normals [index+1] = first.normal;
            m_normals [index+2] = second.normal;
            m_normals [index+3] = second.normal;

            m_tangents [index]   = first.tangent;
            m_tangents [index+1] = first.tangent;
            m_tangents [index+2] = second.tangent;
            m_tangents [index+3] = second.tangent;

            m_colors [index + 0].a = first.intensity;
            m_colors [index + 1].a = first.intensity;
            m_colors [index + 2].a = second.intensity;
            m_colors [index + 3].a = second.intensity;

            m_values [index / 4] = new Vector2(first.intensity, second.intensity);

            // all previous segments that aren't part of the first one, are set to the same position
            // improve texturing fade out if all segments have been consumed
            if (m_segmentCount == 0)
            {
                Vector3 repeatedPos = m_vertices [0];
                for (int i = 4, im = m_vertices.Length; i < im; ++i)
                    m_vertices[i] = repeatedPos;
            }

            ++m_segmentCount;
            m_segmentsUpdated = true;
        }

        // update mesh on rendering update
        private void LateUpdate()
        {
            if (!m_segmentsUpdated)
                return;

            m_segmentsUpdated = false;

            // fade out markings, older marks get a smaller alpha value
            int fadeOutCount = (int)(m_segmentArraySize * fadeOutRange);
            if (fadeOutCount > 0)
            {
                int start = m_segmentCount - m_segmentArraySize;
                int startOffcount = 0;
                if (start < 0) {
                    startOffcount = -start;
                    start = 0;
                }

                float _fadeStep = 1.0f / fadeOutCount;
                for (int i = startOffcount; i < fadeOutCount; ++i)
                {
                    var _pointIndex = start % m_segmentArraySize;
                    var _index = _pointIndex * 4;

                    float _alpha = i * _fadeStep;
                    float _alpha1 = m_values[_pointIndex].x * _alpha;
                    float _alpha2 = m_values[_pointIndex].y * _alpha + _fadeStep;

                    m_colors [_index+0].a = _alpha1;
                    m_colors [_index+1].a = _alpha1;
                    m_colors [_index+2].a = _alpha2;
                    m_colors [_index+3].a = _alpha2;
                    start += 1;
                }
            }

            // update mesh
            m_mesh.MarkDynamic ();
            m_mesh.vertices = m_vertices;
            m_mesh.normals = m_normals;
            m_mesh.tangents = m_tangents;
            m_mesh.colors = m_colors;
            m_mesh.RecalculateBounds ();
        }
    }
}
