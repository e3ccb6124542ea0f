/*
 * Reads a pattern fill element: background and foreground colours from a:bgClr and a:fgClr, and
 * the preset pattern from prst. Each colour is parsed from the first child of its wrapper through
 * the shared colour factory.
 */
using System.Xml;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class PatternFillInfoEx : FillInfoEx
    {
        public override FillType FillType => FillType.Pattern;

        private ColorInfoEx BackgroundColorInfo { get; set; }

        private ColorInfoEx ForegroundColorInfo { get; set; }

        private PresetPatternValues PresetPattern { get; set; }

        public PatternFillInfoEx(XmlNode fillNode, XmlNamespaceManager namespaceManager)
        {
            // Only the wrapper's first child is used as the colour element. A missing wrapper or
            // an empty wrapper leaves that colour null.
            XmlNode colorParentNode = fillNode.SelectSingleNode("a:bgClr", namespaceManager);
            if (colorParentNode != null)
            {
                XmlNode colorNode = colorParentNode.FirstChild;
                if (colorNode != null)
                {
                    BackgroundColorInfo = ColorInfoEx.FromColorNode(colorNode, namespaceManager);
                }
            }
            colorParentNode = fillNode.SelectSingleNode("a:fgClr", namespaceManager);
            if (colorParentNode != null)
            {
                XmlNode colorNode2 = colorParentNode.FirstChild;
                if (colorNode2 != null)
                {
                    ForegroundColorInfo = ColorInfoEx.FromColorNode(colorNode2, namespaceManager);
                }
            }
            // prst is read with no fallback value, so the result for a missing attribute depends
            // on how Description2Enum handles that input.
            PresetPattern = (PresetPatternValues)Common.Description2Enum(XmlParser.ParseAttributeAsString(fillNode, "prst"), typeof(PresetPatternValues));
        }
    }
}
