/*
 * Converts an a:hslClr element to an RGB base color through ColorConverter.HSL2RGB, after the base
 * constructor has run.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Drawing;

    sealed class HSLColorInfoEx : ColorInfoEx {
        public const string NodeName = "a:hslClr";

        public HSLColorInfoEx(XmlNode colorNode, XmlNamespaceManager namespaceManager) : base(colorNode, namespaceManager) {
            float hue = OpenXmlTypeConverter.GetAngleFromSimpleAngleType(colorNode, "hue", 360f);
            // A hue of 360 or more resets to 0 rather than wrapping. Each component is then scaled
            // to 0..1 for HSL2RGB; for example, hue 180, sat 50 and lum 50 pass 0.5, 0.5 and 0.5.
            if (hue >= 360f) {
                hue = 0;
            }
            float saturation = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(colorNode, "sat", 100f);
            float luminosity = OpenXmlTypeConverter.GetPercentageFromSimplePercentageType(colorNode, "lum", 100f);

            this.BaseColor = ColorConverter.HSL2RGB(hue / 360f, saturation / 100f, luminosity / 100f);
        }

    }
}
