// Stand-in for UnityEngine.Camera (Unity engine): renders nothing; main camera lookup by tag and screen/viewport rays from a pinhole model.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private float m_NearClipPlane = 0.3f;
        private UnityEngine.Rendering.OpaqueSortMode m_OpaqueSortMode;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public UnityEngine.Rendering.OpaqueSortMode opaqueSortMode
        {
            get { return m_OpaqueSortMode; }
            set { m_OpaqueSortMode = value; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
        }

        /// <summary>
        /// The ray always treats the camera as a perspective one spanning the whole screen, with
        /// the screen's aspect and a fixed 0.3 near plane; Unity uses the camera's own viewport
        /// rect, aspect, near plane and projection, which may be orthographic.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float tanHalf = (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x * 2f - 1f) * tanHalf * aspect, (position.y * 2f - 1f) * tanHalf, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * m_NearClipPlane, dir);
        }
    }
}
