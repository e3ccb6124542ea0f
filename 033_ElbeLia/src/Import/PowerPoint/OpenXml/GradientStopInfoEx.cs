/*
 * Parses each a:gs gradient stop under a node into its position and color, and returns them as a
 * read-only list in document order.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml;

    sealed class GradientStopInfoEx {
        GradientStopInfoEx(XmlNode gradientStopNode, XmlNamespaceManager namespaceManager) {
            var position = XmlParser.ParseAttributeAsInt(gradientStopNode, "pos");
            // pos is in thousandths of a percent, so 50000 becomes 50 and 33333 becomes 33.
            // Math.Round rounds halves to even, so 2500 becomes 2.
            Position = (int)Math.Round(position / 1000f);

            // The stop's first child node is taken as its color element.
            ColorInfoEx = ColorInfoEx.FromColorNode(gradientStopNode.ChildNodes[0], namespaceManager);
        }

        public int Position {
            get;
            private set;
        }
        public ColorInfoEx ColorInfoEx {
            get;
            private set;
        }

        public static ReadOnlyCollection<GradientStopInfoEx> GetGradientStopInfos(XmlNode parentNode, XmlNamespaceManager namespaceManager) {
            var gradientStopInfos = new List<GradientStopInfoEx>();

            // The relative path selects only direct a:gs children; with none, the returned
            // collection is empty, not null.
            var gradientStopNodes = parentNode.SelectNodes("a:gs", namespaceManager);
            if (gradientStopNodes != null) {
                foreach (XmlNode gsNode in gradientStopNodes) {
                    gradientStopInfos.Add(new GradientStopInfoEx(gsNode, namespaceManager));
                }
            }

            return new ReadOnlyCollection<GradientStopInfoEx>(gradientStopInfos);
        }
    }
}
