/*
 * Reads a slide background node. When it has a p:bgRef child, that child's idx attribute becomes
 * StyleMatrixIndex and its first child node is parsed into a colour. Without p:bgRef, the index
 * stays 0 and the colour stays null.
 */
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class BackgroundInfo
    {
        public int StyleMatrixIndex { get; private set; }

        public ColorInfoEx ColorInfoEx { get; private set; }

        public BackgroundInfo(XmlNode backgroundNode, XmlNamespaceManager namespaceManager)
        {
            var styleNode = backgroundNode.SelectSingleNode("p:bgRef", namespaceManager);
            if (styleNode != null)
            {
                this.StyleMatrixIndex = XmlParser.ParseAttributeAsInt(styleNode, "idx");
                this.ColorInfoEx = ColorInfoEx.FromColorNode(styleNode.ChildNodes[0], namespaceManager);
            }
        }
    }
}
