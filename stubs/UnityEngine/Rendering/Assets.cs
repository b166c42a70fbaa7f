// Stand-in for Unity's rendering assets (Unity engine): Sprite, Texture, Texture2D, Font, Material, Shader, Mesh and text enums, as placeholders holding state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum VerticalWrapMode
    {
        Truncate = 0
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every shader starts at queue 2000 and the value can be written; in Unity it comes from
        /// the shader's Queue tag and is read-only.
        /// </summary>
        public int renderQueue = 2000;

        /// <summary>
        /// Any name gives a new Shader, a fresh object on each call, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        private int m_RenderQueue = -1;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            m_RenderQueue = source.m_RenderQueue;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        // -1 (unset) answers the shader's queue, as in Unity.
        public int renderQueue
        {
            get { return m_RenderQueue == -1 && shader != null ? shader.renderQueue : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Color[] colors = new Color[0];
        public Vector4[] tangents = new Vector4[0];
    }
}
