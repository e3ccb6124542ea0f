/*
 * Picks a background style object from a fill node's qualified name. Only a:gradFill yields an
 * object. a:solidFill, a:blipFill and any other name return null, so callers must handle a null
 * result.
 */
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal abstract class BackgroundStyleInfo
    {
        public static BackgroundStyleInfo FromFillNode(XmlNode fillNode, XmlNamespaceManager namespaceManager)
        {
            switch (fillNode.Name)
            {
                case "a:gradFill":
                    return new GradientFillBackgroundStyleInfo(fillNode, namespaceManager);
                case "a:solidFill":
                case "a:blipFill":
                default:
                    return null;
            }
        }
    }
}
