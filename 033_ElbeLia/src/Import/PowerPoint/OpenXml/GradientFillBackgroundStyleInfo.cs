/*
 * A background style backed by a gradient fill, which is parsed once at construction through
 * GradientFillInfoEx.FromGradientFillNode and is read-only afterward.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;

    sealed class GradientFillBackgroundStyleInfo : BackgroundStyleInfo {
        public GradientFillBackgroundStyleInfo(XmlNode fillNode, XmlNamespaceManager namespaceManager) {
            GradientFillInfo = GradientFillInfoEx.FromGradientFillNode(fillNode, namespaceManager);
        }

        public GradientFillInfoEx GradientFillInfo {
            get;
            private set;
        }
    }
}
