// Stand-in for the SVG Importer package (namespace SVGImporter): SVGAsset as a placeholder asset and SVGImage as an Image-like UI graphic; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
    }

    public class SVGImage : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1
        }

        public SVGAsset vectorGraphics;
        public bool preserveAspect;
        public Type type;
    }
}
