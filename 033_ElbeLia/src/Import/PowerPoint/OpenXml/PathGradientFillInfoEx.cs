/*
 * Base for path-style gradient fills. The constructor reads the fill-to rectangle from a:path and
 * a tile rectangle, using defaults when either element is missing. GradientCenterPoint turns the
 * fill-to rectangle into a relative centre point. The gradient angle is fixed at 0.
 */
using System.Drawing;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal abstract class PathGradientFillInfoEx : GradientFillInfoEx
    {
        private RelativeRectangleInfo FillToRectangle { get; set; }
        private RelativeRectangleInfo TileRectangle { get; set; }

        public override int GradientAngle => 0;

        /// <summary>
        /// For each axis, takes the near edge when it is nonzero, otherwise one minus the far edge,
        /// otherwise 0. For example, Left 0 and Right 0.3 give X 0.7; Top 0.5 gives Y 0.5 whatever
        /// Bottom is.
        /// </summary>
        public override PointF GradientCenterPoint
        {
            get
            {
                float left = 0f;
                float top = 0f;
                if (FillToRectangle.Left != 0f)
                {
                    left = FillToRectangle.Left;
                }
                else if (FillToRectangle.Right != 0f)
                {
                    left = 1f - FillToRectangle.Right;
                }
                if (FillToRectangle.Top != 0f)
                {
                    top = FillToRectangle.Top;
                }
                else if (FillToRectangle.Bottom != 0f)
                {
                    top = 1f - FillToRectangle.Bottom;
                }
                return new PointF(left, top);
            }
        }

        protected PathGradientFillInfoEx(XmlNode gradientNode, XmlNamespaceManager xmlNamespaceManager) : base(gradientNode, xmlNamespaceManager)
        {
            // When there is no a:path child, neither rectangle is assigned and both keep their
            // initial value.
            XmlNode pathNode = gradientNode.SelectSingleNode("a:path", xmlNamespaceManager);
            if (pathNode != null)
            {
                XmlNode fillToRectNode = pathNode.SelectSingleNode("a:fillToRect", xmlNamespaceManager);
                if (fillToRectNode != null)
                {
                    FillToRectangle = new RelativeRectangleInfo(fillToRectNode);
                }
                else
                {
                    FillToRectangle = RelativeRectangleInfo.Default;
                }
                // The tile rectangle is looked up directly under the gradient node, not under
                // a:path.
                XmlNode tileRectNode = gradientNode.SelectSingleNode("a:tileRect", xmlNamespaceManager);
                if (tileRectNode != null)
                {
                    TileRectangle = new RelativeRectangleInfo(tileRectNode);
                    // Returning here skips the default assignment below.
                    return;
                }
                TileRectangle = RelativeRectangleInfo.Default;
            }
        }
    }
}
