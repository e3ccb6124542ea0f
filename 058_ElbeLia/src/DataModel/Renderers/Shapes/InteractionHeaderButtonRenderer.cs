/*
 * Paints an interaction header's bar and its buttons. The button base draws the inherited button
 * appearance and then calls a symbol hook. The nav button fills that hook with a white triangle,
 * computed in button-local coordinates and shifted to the paint bounds. The bar renderer builds a
 * rounded outline inside normalized bounds, fills and outlines it, transforms it to the bounds and
 * stores it with SetPath. The bar has no resize handles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Renderers.Shapes;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes;

namespace ElbeLia.DataModel.Renderers.Shapes
{
    [Serializable]
    public abstract class InteractionHeaderButtonBaseRenderer<TModel> : ButtonShapeRenderer<TModel>
        where TModel : InteractionHeaderButtonBaseRendererModel, new()
    {
        protected InteractionHeaderButtonBaseRenderer(IShape shape, TModel model) : base(shape, model)
        {
        }
        
        protected InteractionHeaderButtonBaseRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// The symbol is painted after the base appearance, so it lies on top of the button fill.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            base.OnPaintAppearance(e);
            PaintSymbol(e);
        }

        /// <summary>
        /// Hook for derived renderers; the base draws no symbol.
        /// </summary>
        protected virtual void PaintSymbol(PaintLayerEventArgs e)
        {
            
        }
    }

    [Serializable]
    public sealed class InteractionHeaderNavButtonRenderer : InteractionHeaderButtonBaseRenderer<InteractionHeaderNavButtonRendererModel>
    {
        internal InteractionHeaderNavButtonRenderer(IShape shape, InteractionHeaderNavButtonRendererModel model) : base(shape, model)
        {
        }
        
        private InteractionHeaderNavButtonRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        protected override void PaintSymbol(PaintLayerEventArgs e)
        {
            base.PaintSymbol(e);
            var navButton = Shape as InteractionHeaderNavButton;
            if (navButton != null)
            {
                var graphics = e.Graphics;
                var color = Color.White;
                // Example: a 40 by 30 button gives a symbol box 12 wide and 18 high at x 14, y 6,
                // with midy 15.
                var height = navButton.Height * 0.6f;
                var width = navButton.Width * 0.3f;
                var x = (navButton.Width - width) / 2;
                var y = (navButton.Height - height) / 2;
                var midy = y + (height / 2);
                using (var p = new GraphicsPath())
                {
                    // In that example PreviousTab gives the triangle (14,6), (26,15), (14,24),
                    // with its apex on the right. NextTab starts at (14,15) and goes to (26,6);
                    // its zero-length line only adds the point (26,24), so closing yields (14,15),
                    // (26,6), (26,24), with its apex on the left. Any other action leaves the path
                    // empty.
                    if (navButton.NavAction == InteractionHeaderNavAction.PreviousTab)
                    {
                        p.AddLine(x, y, x + width, midy);
                        p.AddLine(x + width, midy, x, y + height);
                    }
                    else if (navButton.NavAction == InteractionHeaderNavAction.NextTab)
                    {
                        p.AddLine(x, midy, x + width, y);
                        p.AddLine(x + width, y + height, x + width, y + height);
                    }
                    p.CloseAllFigures();
                    using (var b = new SolidBrush(color))
                    {
                        // The points were computed from 0,0 of the button, so translating by the
                        // bounds' top-left places them on the painted button. The matrix is
                        // disposed right after use.
                        var matrix = new Matrix(1, 0, 0, 1, e.Bounds.Left, e.Bounds.Top);
                        try
                        {
                            p.Transform(matrix);
                        }
                        finally
                        {
                            matrix?.Dispose();
                        }

                        graphics.FillPath(b, p);
                    }
                }
            }
        }
    }

    [Serializable]
    public sealed class InteractionHeaderShapeRenderer : DrawingShapeRenderer<InteractionHeaderShapeRendererModel>
    {
        internal InteractionHeaderShapeRenderer(IShape shape, InteractionHeaderShapeRendererModel model) : base(shape, model)
        {
        }
        
        private InteractionHeaderShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var p = new GraphicsPath();
            var r = ImagingHelper.NormalizeRectangle(e.Bounds);
            AddToPath(p, r);
            
            FillAndOutlinePath(e, p, r);
            TransformPath(p, e.Bounds);
            SetPath(p);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var r = ImagingHelper.NormalizeRectangle(bounds);

            // The corner radius grows with Scale: 5 at scale 1, 10 at scale 2.
            float rad = 5f * Scale;

            // A zero radius, for instance at Scale 0, gives a plain rectangle.
            if (Zaldaren.Utility.FloatingPointHelper.Equal(rad, 0))
            {
                path.AddRectangle(r);
            }
            else if ((rad) >= Math.Min(r.Width, r.Height) / 2)
            {
                // use circle radius - max radius
                if (r.Width > r.Height)
                {
                    // A radius of at least half the shorter side becomes a capsule. Here the width
                    // is larger, so two half circles with the height as diameter cap the left and
                    // right ends. For 100 by 8 at scale 1 the arcs are 8 by 8 at x 0 and x 92.
                    var length = r.Height;
                    var size = new SizeF(length, length);
                    var arc = new RectangleF(r.Location, size);
                    path.AddArc(arc, 90, 180);
                    arc.X = r.Right - length;
                    path.AddArc(arc, 270, 180);
                }
                else if (r.Width < r.Height)
                {
                    // When the height is larger, the half circles cap the top and bottom ends
                    // instead.
                    var length = r.Width;
                    var size = new SizeF(length, length);
                    var arc = new RectangleF(r.Location, size);
                    path.AddArc(arc, 180, 180);
                    arc.Y = r.Bottom - length;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // Equal sides give a full circle.
                    path.AddEllipse(r);
                }
            }
            else
            {
                // Otherwise four quarter arcs of diameter 2 * rad are placed from the top-right
                // corner round to the top-left. The right and bottom arcs sit one unit inside the
                // edge. Example: 100 by 20 at scale 1 puts the right arcs at x 89 and the lower
                // arcs at y 9.
                float arcWidth = rad * 2;
                float arcHeight = rad * 2;

                float leftUpperArcRight = r.Left;
                float rightUpperArcLeft = r.Left + (r.Width - (arcWidth + 1));
                float upperArcsTop = r.Top;
                float bottomArcsTop = r.Top + (r.Height - (arcHeight + 1));

                path.AddArc(rightUpperArcLeft, upperArcsTop, arcWidth, arcHeight, 270, 90);
                path.AddArc(rightUpperArcLeft, bottomArcsTop, arcWidth, arcHeight, 360, 90);
                path.AddArc(leftUpperArcRight, bottomArcsTop, arcWidth, arcHeight, 90, 90);
                path.AddArc(leftUpperArcRight, upperArcsTop, arcWidth, arcHeight, 180, 90);
            }

            // Closing joins the last arc back to the first, which gives the straight edge between
            // those two corners.
            path.CloseAllFigures();
        }

        /// <summary>
        /// No handle points and no hits, so the bar offers no resize handle and SetHandlePos has
        /// nothing to move.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[0];
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
        }
    }
}
