// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers, with Unity's built-in layer names and the game's project layers.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// These layer names are a fixed table here, whereas Unity reads them from the project's
        /// tag and layer settings.
        /// </summary>
        private static readonly string[] names = CreateNames();

        private int m_Mask;

        private static string[] CreateNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "RadarUI";
            n[9] = "3DUI";
            n[10] = "Navigator";
            n[11] = "Enemies";
            n[12] = "Neutrals";
            n[13] = "Gun";
            n[14] = "Grenade";
            n[15] = "Lamps";
            n[16] = "Player";
            n[17] = "OA";
            n[18] = "SpawnPoints";
            n[19] = "Destructable";
            n[20] = "Chunks";
            n[21] = "SpawnArea";
            return n;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(names, layerName);
        }
    }
}
