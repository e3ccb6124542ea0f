/*
 * Builds a crescent from the left halves of two ellipses that share their centre x at the right
 * edge, with the inner ellipse's left side pushed right by an offset. It paints through the base
 * class's fill, transform and SetPath steps. The offset is stored as a fraction of the width,
 * capped at 0.9. Its drag handle sits at the inner arc's leftmost point, halfway down.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{

    [Serializable]
    public sealed class MoonShapeRenderer : OffsetDrawingShapeRenderer<MoonShapeRendererModel>
    {
        internal MoonShapeRenderer(IShape shape, MoonShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private MoonShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            float offset = GetOffsetInPixels(nr);

            // A zero or NaN offset adds no arcs, so nothing is drawn for that call.
            if (!FloatingPointHelper.Equal(offset, 0) && !Single.IsNaN(offset))
            {
                // Doubling the width puts the ellipse centre on nr.Right, so the 90° to 270° half
                // runs from (Right,Bottom) through the left edge to (Right,Top); reversing it
                // makes the outer arc end at the bottom, where the inner arc begins.
                path.AddArc(nr.Left, nr.Top, nr.Width * 2, nr.Height, 90, 180);
                path.Reverse();
                // The inner ellipse also centres on nr.Right, so both arcs meet at the two right
                // corners; for nr=(0,0,100,60) with offset 30, the arcs span x 0..100 and 30..100
                // and the crescent is 30 pixels thick at mid-height.
                path.AddArc(nr.Left + offset, nr.Top, (nr.Width - offset) * 2, nr.Height, 90, 180);
            }
            path.CloseAllFigures();
            Warp(path, bounds, nr);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            // The path is built from the raw, possibly flipped bounds, then filled against the
            // normalized rectangle before it is transformed and stored.
            AddToPath(path, e.Bounds);
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, nr);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            return 0.9f;
        }

        protected override float GetRelativeDimension(RectangleF bounds)
        {
            // The offset scales with the width alone, and the flip override returns the value
            // unchanged, so a mirrored shape keeps a positive offset.
            return bounds.Width;
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            return relativeDimension;
        }

        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left + GetOffsetInPixels(bounds), r.Top + r.Height / 2);
        }

        protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
        {
            // This inverts GetOffsetCore: the pointer's x distance from the left edge is divided
            // by the width to give the stored fraction.
            return (p.X - r.Left) / GetRelativeDimension(r);
        }
    }
}
