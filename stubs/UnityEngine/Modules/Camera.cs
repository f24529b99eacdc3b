// Stand-in for Unity's Camera: a perspective projection from the camera's transform, field of view and the Screen's aspect.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }

        static float Aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }
        float TanHalfFov { get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * TanHalfFov, w = h * Aspect;
            return new Vector3(0.5f + 0.5f * p.x / w, 0.5f + 0.5f * p.y / h, p.z);
        }

        internal bool Sees(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return v.z >= m_NearClipPlane && v.z <= m_FarClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = TanHalfFov;
            var dir = new Vector3((position.x / Screen.width * 2f - 1f) * t * Aspect, (position.y / Screen.height * 2f - 1f) * t, 1f);
            var rot = transform.rotation;
            return new Ray(transform.position + rot * (dir * m_NearClipPlane), rot * dir);
        }
    }
}
