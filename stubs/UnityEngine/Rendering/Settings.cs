// Stand-in for Unity's lighting and quality settings (Unity engine): LightProbes, LightmapSettings, LightmapData, RenderSettings, QualitySettings, SphericalHarmonicsL2, OpaqueSortMode; values stored only.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class LightProbes : Object
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightProbes lightProbes;
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        private static int s_Level;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        /// <summary>
        /// Only the index is stored; applyExpensiveChanges is ignored and no settings change,
        /// unlike Unity, which applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = index;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum OpaqueSortMode
    {
        FrontToBack = 1
    }

    // Three colour channels of nine coefficients each.
    public struct SphericalHarmonicsL2
    {
        [InlineArray(27)]
        private struct Coefficients
        {
            private float element;
        }

        private Coefficients m_Values;

        public float this[int rgb, int coefficient]
        {
            get { return m_Values[rgb * 9 + coefficient]; }
            set { m_Values[rgb * 9 + coefficient] = value; }
        }
    }
}
