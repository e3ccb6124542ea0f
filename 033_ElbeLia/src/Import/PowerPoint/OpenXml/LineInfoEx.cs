/*
 * Reads a line element's join and cap style into JoinType and CapType during construction.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Enums;

    sealed class LineInfoEx {
        public LineInfoEx(XmlNode parentNode, XmlNamespaceManager namespaceManager) {
            // Only direct children are searched. Bevel takes precedence when both a:bevel and
            // a:miter are present, and a line with neither gets a round join.
            XmlNode bevelNode = parentNode.SelectSingleNode("a:bevel", namespaceManager);
            XmlNode miterNode = parentNode.SelectSingleNode("a:miter", namespaceManager);

            if (bevelNode != null) {
                JoinType = JoinType.BevelJoin;
            } else if (miterNode != null) {
                JoinType = JoinType.MiterJoin;
            } else {
                JoinType = JoinType.RoundJoin;
            }

            // A missing cap attribute defaults to flat; any value other than rnd, sq or flat falls
            // to SquareCap.
            var capValue = XmlParser.ParseAttributeAsString(parentNode, "cap", "flat");
            switch (capValue) {
                case "rnd":
                    this.CapType = CapType.RoundCap;
                    break;
                case "sq":
                    this.CapType = CapType.SquareCap;
                    break;
                case "flat":
                    this.CapType = CapType.FlatCap;
                    break;
                default:
                    this.CapType = CapType.SquareCap;
                    break;
            }
        }

        public JoinType JoinType {
            get;
            private set;
        }
        public CapType CapType {
            get;
            private set;
        }
    }
}
