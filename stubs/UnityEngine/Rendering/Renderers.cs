// Stand-in for Unity's renderer components (Unity engine): Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, ParticleSystem, Light, OcclusionPortal, Gizmos; state only, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        // Nothing is drawn: a renderer counts as seen while it is enabled on an active object.
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        // No mesh extents are kept: the bounds sit at the object's position.
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
        }

        // As in Unity, the first use gives this renderer its own copies of its materials.
        public Material material
        {
            get { return materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null)
                        {
                            Material copy = new Material(m_Materials[i]);
                            copy.name = m_Materials[i].name + " (Instance)";
                            m_Materials[i] = copy;
                        }
                    }
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        private bool m_Playing;

        /// <summary>
        /// Only the playing flag is set, on this system and, with withChildren, on every
        /// ParticleSystem found below it; no particles are emitted, unlike Unity.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Playing = true;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
    }

    public class Light : Behaviour
    {
    }

    public class OcclusionPortal : Component
    {
        public bool open = true;
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;

        /// <summary>
        /// These draw nothing, whereas Unity draws them into the editor's Scene view when called
        /// during gizmo drawing.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
