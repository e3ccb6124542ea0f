/*
 * Draws a tab's outline as a graphics path. The path is built in normalized bounds, filled and
 * outlined, and then transformed to the layer bounds and stored. The outline is a plain rectangle,
 * a capsule or a rounded rectangle, chosen by the corner size derived from Scale. The renderer
 * exposes no handles: there are no handle points, hit tests on handles always fail, and handle
 * moves are ignored.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class TabShapeRenderer : ButtonShapeRenderer
    {
        /// <summary>
        /// Same XML name as TabShape.LocalName.
        /// </summary>
        public const string LocalName = "tab";

        protected override XName XName => LocalName;

        /// <summary>
        /// Returns an empty array, so no resize handles are drawn.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return [];
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {

        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The path is filled and outlined in normalized coordinates before TransformPath maps
            // it to e.Bounds. Only then is it stored with SetPath.
            var path = new GraphicsPath();
            var bounds = e.Bounds.NormalizeRectangle();
            AddToPath(path, bounds);
            FillAndOutlinePath(e, path, bounds);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// dia is 2 × Scale. Zero gives a rectangle; a dia of at least half the shorter side gives
        /// a capsule; otherwise the result is a rounded rectangle inset by gap on each side. For
        /// example, Scale 3 gives dia 6; for a 100×40 rect, 6 &lt; 20, so the corners are 12×12
        /// arcs placed at x = Left+10 and Left+77, y = Top+10 and Top+17.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var rect = bounds.NormalizeRectangle();

            var gap = 10;
            var dia = 2 * Scale; //gets the rounded corners
            if (dia == 0)
            {
                path.AddRectangle(rect);
            }
            else if (dia >= Math.Min(rect.Width, rect.Height) / 2)
            {
                // For a wide rect, the two end caps are half-circles whose diameter is the height:
                // the left cap sweeps 90°→270° and the right cap 270°→90°. CloseAllFigures joins
                // them with straight edges.
                if (rect.Width > rect.Height)
                {
                    float width = rect.Height;
                    var arcs = new SizeF(width, width);
                    var arc = new RectangleF(rect.Location, arcs);
                    path.AddArc(arc, 90, 180);
                    arc.X = rect.Right - width;
                    path.AddArc(arc, 270, 180);
                }
                else if (rect.Width < rect.Height)
                {
                    float height = rect.Width;
                    var arcs = new SizeF(height, height);
                    var arc = new RectangleF(rect.Location, arcs);
                    path.AddArc(arc, 180, 180);
                    arc.Y = rect.Bottom - height;
                    path.AddArc(arc, 0, 180);
                }
                else
                {//make an ellipse
                    path.AddEllipse(rect);
                }
            }
            else
            {
                // Each corner arc's bounding box is twice dia. The right and bottom positions
                // subtract that size plus 1 and the gap from the rect's far edges.
                float width = dia * 2;
                float height = dia * 2;
                var left = rect.Left + gap;
                var right = rect.Left + (rect.Width - (width + 1) - gap);

                var top = rect.Top + gap;
                var bottom = rect.Top + (rect.Height - (height + 1) - gap);
                path.AddArc(right, top, width, height, 270, 90); //upper right corner
                path.AddArc(right, bottom, width, height, 360, 90); //lower right corner
                path.AddArc(left, bottom, width, height, 90, 90); //lower left corner
                path.AddArc(left, top, width, height, 180, 90);   //upper left corner
            }

            // Closes the figure so the fill and outline connect the last arc back to the first.
            path.CloseAllFigures();
        }

        #region Construct

        public TabShapeRenderer(IShape shape) : base(shape) { }

        #endregion
        #region Copy Constructor

        public TabShapeRenderer(TabShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

        #endregion
        #region Construct From Xml

        public TabShapeRenderer(XElement xelement, IXContext context) : base(xelement, context) { }

        #endregion
        #region Serializable

        private TabShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}
