/*
 * Carries text box layout results as settable int and Rectangle values in two parallel sets, a
 * model set and a Display-prefixed set; nothing here derives one set from the other. GetTextBounds
 * maps TextBounds into another space, taking its position from a matrix and its size from a plain
 * scale factor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Because this is a struct, each copy is independent: setting a property on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct TextBoxMetrics
    {
        public int NaturalWidth
        {
            get;
            set;
        }

        public int NaturalHeight
        {
            get;
            set;
        }

        public int LeftMargin
        {
            get;
            set;
        }

        public int TopMargin
        {
            get;
            set;
        }

        public int RightMargin
        {
            get;
            set;
        }

        public int BottomMargin
        {
            get;
            set;
        }

        public Rectangle Bounds
        {
            get;
            set;
        }

        public Rectangle BoundsWithPadding
        {
            get;
            set;
        }

        public Rectangle BoundsWithMargins
        {
            get;
            set;
        }

        public Rectangle TextBounds
        {
            get;
            set;
        }

        public Rectangle DrawBounds
        {
            get;
            set;
        }



        /// <summary>
        /// The Display values are stored separately from the model values above, and the struct
        /// does not keep the two sets in step.
        /// </summary>
        public int DisplayNaturalWidth
        {
            get;
            set;
        }

        public int DisplayNaturalHeight
        {
            get;
            set;
        }

        public int DisplayLeftMargin
        {
            get;
            set;
        }

        public int DisplayTopMargin
        {
            get;
            set;
        }

        public int DisplayRightMargin
        {
            get;
            set;
        }

        public int DisplayBottomMargin
        {
            get;
            set;
        }

        public Rectangle DisplayBounds
        {
            get;
            set;
        }

        public Rectangle DisplayBoundsWithPadding
        {
            get;
            set;
        }

        public Rectangle DisplayBoundsWithMargins
        {
            get;
            set;
        }

        public Rectangle DisplayTextBounds
        {
            get;
            set;
        }

        /// <summary>
        /// Both corners are transformed, but Width and Height are then replaced by the
        /// untransformed size times scale, so any rotation or scale in x moves only the top-left
        /// corner. Example: TextBounds (10, 20, 100, 50) under a matrix that scales by 2, with
        /// scale 2, gives (20, 40, 200, 100) before rounding.
        /// </summary>
        public Rectangle GetTextBounds(Matrix x, float scale, string s)
        {
            var r = TextBounds;
            var pts = new PointF[] { r.Location, new PointF(r.Right, r.Bottom) };
            x.TransformPoints(pts);
            var rf = RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
            rf.Width = r.Width * scale;
            rf.Height = r.Height * scale;
            return Rectangle.Round(rf);
        }
    }
}
