/*
 * Represents an a:noFill element. The constructor reads nothing, and FillType always reports
 * Image.
 */
using System.Xml;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class NoFillInfoEx : FillInfoEx
    {
        public override FillType FillType
        {
            get { return FillType.Image; }
        }


        public NoFillInfoEx(XmlNode fillNode, XmlNamespaceManager namespaceManager)
        {

        }
    }
}
