/*
 * Builds an opaque base color from the six-digit hex val attribute of an a:srgbClr element.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Xml;

    sealed class HexRGBColorInfoEx : ColorInfoEx {
        public const string NodeName = "a:srgbClr";

        public HexRGBColorInfoEx(XmlNode colorNode, XmlNamespaceManager namespaceManager)
            : base(colorNode, namespaceManager) {
            // The ff prefix sets alpha to 255. Hex parsing wraps the value into a negative Int32,
            // which FromArgb accepts, so val FF0000 yields opaque red.
            string colorCode = "ff" + XmlParser.ParseAttributeAsString(colorNode, "val");
            BaseColor = Color.FromArgb(Int32.Parse(colorCode, NumberStyles.AllowHexSpecifier));
        }
    }
}
