/*
 * A linear gradient fill that reads the angle and the scaled flag from its a:lin child, on top of
 * what the GradientFillInfoEx base constructor reads. It always reports a center of (0.5, 0.5).
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System;
    using System.Drawing;
    using System.Xml;
    using Zaldaren.Enums;

    sealed class LinearGradientFillInfoEx : GradientFillInfoEx {
        public LinearGradientFillInfoEx(XmlNode gradientNode, XmlNamespaceManager xmlNamespaceManager)
            : base(gradientNode, xmlNamespaceManager) {
            XmlNode linearGradientNode = gradientNode.SelectSingleNode("a:lin", xmlNamespaceManager);
            var angle = XmlParser.ParseAttributeAsInt(linearGradientNode, "ang");
            // Scaled is true when the attribute is equal to 1 or absent, because the default is 1;
            // any other integer makes it false.
            var scale = XmlParser.ParseAttributeAsInt(linearGradientNode, "scaled", 1);

            Angle = OpenXmlTypeConverter.GetAngleFromSimpleAngleType(angle);
            Scaled = scale == 1;
        }

        float Angle {
            get;
            set;
        }
        bool Scaled {
            get;
            set;
        }

        public override GradientType GradientType {
            get {
                return GradientType.Linear;
            }
        }
        public override int GradientAngle {
            get {
                // Angle is a float after conversion. Math.Round rounds halves to even, so 44.5
                // gives 44 and 45.5 gives 46.
                return (int)Math.Round(Angle);
            }
        }
        public override PointF GradientCenterPoint {
            get {
                return new PointF(0.5f, 0.5f);
            }
        }
    }
}
