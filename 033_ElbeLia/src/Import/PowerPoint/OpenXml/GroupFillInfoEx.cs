/*
 * Represents a group fill. The constructor ignores its arguments, and FillType always reports
 * Image.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Enums;

    sealed class GroupFillInfoEx : FillInfoEx {
        public GroupFillInfoEx(XmlNode fillNode, XmlNamespaceManager namespaceManager) {
        }

        public override FillType FillType {
            get {
                return FillType.Image;
            }
        }
    }
}
