/*
 * Builds an opaque colour from a scrgbClr element's percentage red, green and blue attributes.
 */
using System.Drawing;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class PercentRGBColorInfoEx : ColorInfoEx
    {
        public const string NodeName = "a:scrgbClr";

        public PercentRGBColorInfoEx(XmlNode colorNode, XmlNamespaceManager namespaceManager) : base(colorNode, namespaceManager)
        {
            float red = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(colorNode, "r", 100f);
            float green = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(colorNode, "g", 100f);
            float blue = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(colorNode, "b", 100f);
            // Each channel is scaled by 255 and rounded with Math.Round's default half-to-even
            // rule. For example, a fraction of 0.5 gives 127.5, which rounds to 128.
            // Color.FromArgb throws if any channel falls outside 0 to 255.
            base.BaseColor = Color.FromArgb((int)System.Math.Round((double)(255f * red)), (int)System.Math.Round((double)(255f * green)), (int)System.Math.Round((double)(255f * blue)));
        }
    }
}
