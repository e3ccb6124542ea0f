/*
 * Draws a raised rectangular frame made of an outer rectangle, an inner rectangle inset by the
 * frame width, and four trapezoids between them. The trapezoids are shaded with translucent white
 * on the left and top and translucent black on the right and bottom. OnPaintAppearance fills the
 * outer rectangle, paints the shading, then outlines both rectangles and the four corner
 * connectors and hands the path to TransformPath and SetPath. GetVectorData writes the same pieces
 * to the vector data through AddToVectorData. Negative bounds are drawn in the normalized
 * rectangle and warped back onto the original corners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Class to draw a 3d bevel shape.
    /// </summary>
    [Serializable]
    public sealed class BevelShapeRenderer : FrameShapeRenderer<Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.BevelShapeRendererModel>
    {
        /// <summary>
        /// Zero-width or zero-height shapes write no vector data.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            RectangleF normalized = ImagingHelper.NormalizeRectangle(e.Bounds);
            if (!Utility.FloatingPointHelper.Equal(normalized.Width, 0, 1e-5) &&
                !Utility.FloatingPointHelper.Equal(normalized.Height, 0, 1e-5))
            {
                AddToVectorData(e);
            }
        }

        private void AddToVectorData(VectorDataArgs e)
        {
            bwVectorData vectorData = e.VectorData;

            RectangleF bounds = e.Bounds;
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);

            // The outer rectangle is written first. The line style is then cleared so the shading
            // paths below carry fill only.
            vectorData.DrawRectangle(normalized);
            vectorData.ClearLineStyle();

            // Example: a 100 by 60 rectangle with a frame width of 10 gives an inner rectangle of
            // 80 by 40, inset 10 on every side.
            float frameWidth = GetFrameWidthPixels(normalized);

            RectangleF inner = normalized;
            inner.Inflate(-frameWidth, -frameWidth);

            IAppearance appearance = e.Appearance;

            // Base shading alpha is 100 out of 255. No fill or a background-only pass turns the
            // shading off. A solid fill scales it by the fill color's alpha, so A 128 gives
            // round(100 / 255 * 128) = 50. Any other fill type keeps 100.
            int alpha = 0x64;
            if (appearance.FillType == FillType.None || e.BackgroundOnly)
                alpha = 0;
            else if (appearance.FillType == FillType.Solid)
                alpha = (int)Math.Round(alpha / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);

            using (GraphicsPath path = new GraphicsPath())
            {
                // Left trapezoid, from outer top-left to inner top-left, inner bottom-left and
                // outer bottom-left; it gets the strongest white.
                PointF[] points = new[]
                {
                    normalized.Location,
                    inner.Location,
                    new PointF(inner.Left, inner.Bottom),
                    new PointF(normalized.Left, normalized.Bottom)
                };
                path.AddPolygon(points);
                // When bounds were not already normalized, WarpPath maps the normalized rectangle
                // onto the parallelogram given by the original top-left, top-right and bottom-left
                // corners. For bounds at X 100 with Width -50, Left is 100 and Right is 50, so the
                // normalized left edge lands at x 100 and the shading is mirrored.
                if (!bounds.Equals(normalized))
                    path.WarpPath(new PointF[]
                    {
                        new PointF(bounds.Left, bounds.Top),
                        new PointF(bounds.Right, bounds.Top),
                        new PointF(bounds.Left, bounds.Bottom),
                    }, normalized);
                // Each polygon opens its own solid fill here and is closed by the EndPath that
                // follows its using block.
                vectorData.StartSolidFill(Color.FromArgb(alpha, Color.White));
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
            vectorData.EndPath();

            using (GraphicsPath path = new GraphicsPath())
            {
                // Top trapezoid, at half the alpha of the left one, so the two light sides differ.
                PointF[] points = new[]
                {
                    normalized.Location,
                    inner.Location,
                    new PointF(inner.Right, inner.Top),
                    new PointF(normalized.Right, normalized.Top)
                };
                path.AddPolygon(points);
                if (!bounds.Equals(normalized))
                    path.WarpPath(new PointF[]
                    {
                        new PointF(bounds.Left, bounds.Top),
                        new PointF(bounds.Right, bounds.Top),
                        new PointF(bounds.Left, bounds.Bottom),
                    }, normalized);
                // Integer division: an alpha of 100 gives 50, and 25 gives 12.
                vectorData.StartSolidFill(Color.FromArgb(alpha / 2, Color.White));
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
            vectorData.EndPath();

            using (GraphicsPath path = new GraphicsPath())
            {
                // Right trapezoid, dark at full alpha.
                PointF[] points = new[]
                {
                    new PointF(normalized.Right, normalized.Top),
                    new PointF(inner.Right, inner.Top),
                    new PointF(inner.Right, inner.Bottom),
                    new PointF(normalized.Right, normalized.Bottom)
                };
                path.AddPolygon(points);
                if (!bounds.Equals(normalized))
                    path.WarpPath(new PointF[]
                    {
                        new PointF(bounds.Left, bounds.Top),
                        new PointF(bounds.Right, bounds.Top),
                        new PointF(bounds.Left, bounds.Bottom),
                    }, normalized);
                vectorData.StartSolidFill(Color.FromArgb(alpha, Color.Black));
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
            vectorData.EndPath();

            using (GraphicsPath path = new GraphicsPath())
            {
                // Bottom trapezoid, dark at half alpha.
                PointF[] points = new[]
                {
                    new PointF(normalized.Left, normalized.Bottom),
                    new PointF(inner.Left, inner.Bottom),
                    new PointF(inner.Right, inner.Bottom),
                    new PointF(normalized.Right, normalized.Bottom)
                };
                path.AddPolygon(points);
                if (!bounds.Equals(normalized))
                    path.WarpPath(new PointF[]
                    {
                        new PointF(bounds.Left, bounds.Top),
                        new PointF(bounds.Right, bounds.Top),
                        new PointF(bounds.Left, bounds.Bottom),
                    }, normalized);
                vectorData.StartSolidFill(Color.FromArgb(alpha / 2, Color.Black));
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
            // The last shading path ends with EndFill instead of EndPath. The line style then
            // comes back for the outline pieces that follow.
            vectorData.EndFill();

            vectorData.SetLineStyle();
            vectorData.EndPath();

            // The inner rectangle and the four corner connectors are each ended separately, so
            // they stay distinct paths.
            vectorData.DrawRectangle(inner);
            vectorData.EndPath();

            vectorData.DrawLine(normalized.Location, inner.Location);
            vectorData.EndPath();

            vectorData.DrawLine(new PointF(normalized.Left, normalized.Bottom), new PointF(inner.Left, inner.Bottom));
            vectorData.EndPath();

            vectorData.DrawLine(new PointF(normalized.Right, normalized.Bottom), new PointF(inner.Right, inner.Bottom));
            vectorData.EndPath();

            vectorData.DrawLine(new PointF(normalized.Right, normalized.Top), new PointF(inner.Right, inner.Top));
        }

        /// <summary>
        /// <inheritdoc cref="IShapeRenderer.OnPaintAppearance" />
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The outer rectangle is filled before any other figure joins the path, so the fill
            // covers only that rectangle. The path itself is later handed to SetPath and is not
            // disposed here.
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(e.Bounds);
            path.AddRectangle(normalized);
            FillPath(e, path, normalized);

            float frameWidth = GetFrameWidthPixels(normalized);

            RectangleF inner = normalized;
            inner.Inflate(-frameWidth, -frameWidth);

            IAppearance appearance = Shape.GetAppearanceFromPaintState(e.PaintState);
            // When the paint carries a MetafileState, its appearance replaces the shape's own
            // appearance for choosing the shading alpha.
            MetafileState metafileState = e.Tag as MetafileState;
            if (metafileState != null)
            {
                appearance = metafileState.Appearance;
            }

            int alpha = 0x64;
            // Unlike the vector route, there is no background-only check here; only the fill type
            // and the solid color's alpha matter.
            if (appearance.FillType == FillType.None)
                alpha = 0;
            else if (appearance.FillType == FillType.Solid)
                alpha = (int)Math.Round(alpha / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);

            // With zero alpha, all four shading fills are skipped.
            if (alpha > 0)
            {
                // Each trapezoid gets its own temporary path and brush and is filled directly on
                // e.Graphics. This comes after the base fill and before the outline is drawn over
                // it.
                using (GraphicsPath tmp = new GraphicsPath())
                {
                    PointF[] points = new[]
                    {
                        normalized.Location,
                        inner.Location,
                        new PointF(inner.Left, inner.Bottom),
                        new PointF(normalized.Left, normalized.Bottom)
                    };
                    tmp.AddPolygon(points);
                    // Uses the same warp as the outline path below, so shading and lines line up
                    // on mirrored bounds.
                    if (!e.Bounds.Equals(normalized))
                        tmp.WarpPath(new PointF[]
                        {
                            new PointF(e.Bounds.Left, e.Bounds.Top),
                            new PointF(e.Bounds.Right, e.Bounds.Top),
                            new PointF(e.Bounds.Left, e.Bounds.Bottom),
                        }, normalized);
                    using (Brush b = new SolidBrush(Color.FromArgb(alpha, Color.White)))
                        e.Graphics.FillPath(b, tmp);
                }

                using (GraphicsPath tmp = new GraphicsPath())
                {
                    PointF[] points = new[]
                    {
                        normalized.Location,
                        inner.Location,
                        new PointF(inner.Right, inner.Top),
                        new PointF(normalized.Right, normalized.Top)
                    };
                    tmp.AddPolygon(points);
                    if (!e.Bounds.Equals(normalized))
                        tmp.WarpPath(new PointF[]
                        {
                            new PointF(e.Bounds.Left, e.Bounds.Top),
                            new PointF(e.Bounds.Right, e.Bounds.Top),
                            new PointF(e.Bounds.Left, e.Bounds.Bottom),
                        }, normalized);
                    using (Brush b = new SolidBrush(Color.FromArgb(alpha / 2, Color.White)))
                        e.Graphics.FillPath(b, tmp);
                }

                using (GraphicsPath tmp = new GraphicsPath())
                {
                    PointF[] points = new[]
                    {
                        new PointF(normalized.Right, normalized.Top),
                        new PointF(inner.Right, inner.Top),
                        new PointF(inner.Right, inner.Bottom),
                        new PointF(normalized.Right, normalized.Bottom)
                    };
                    tmp.AddPolygon(points);
                    if (!e.Bounds.Equals(normalized))
                        tmp.WarpPath(new PointF[]
                        {
                            new PointF(e.Bounds.Left, e.Bounds.Top),
                            new PointF(e.Bounds.Right, e.Bounds.Top),
                            new PointF(e.Bounds.Left, e.Bounds.Bottom),
                        }, normalized);
                    using (Brush b = new SolidBrush(Color.FromArgb(alpha, Color.Black)))
                        e.Graphics.FillPath(b, tmp);
                }

                using (GraphicsPath tmp = new GraphicsPath())
                {
                    PointF[] points = new[]
                    {
                        new PointF(normalized.Left, normalized.Bottom),
                        new PointF(inner.Left, inner.Bottom),
                        new PointF(inner.Right, inner.Bottom),
                        new PointF(normalized.Right, normalized.Bottom)
                    };
                    tmp.AddPolygon(points);
                    if (!e.Bounds.Equals(normalized))
                        tmp.WarpPath(new PointF[]
                        {
                            new PointF(e.Bounds.Left, e.Bounds.Top),
                            new PointF(e.Bounds.Right, e.Bounds.Top),
                            new PointF(e.Bounds.Left, e.Bounds.Bottom),
                        }, normalized);
                    using (Brush b = new SolidBrush(Color.FromArgb(alpha / 2, Color.Black)))
                        e.Graphics.FillPath(b, tmp);
                }
            }

            // StartFigure keeps the inner rectangle and each corner line as separate figures, so
            // the outline never joins the end of one line to the start of the next.
            path.StartFigure();
            path.AddRectangle(inner);

            path.StartFigure();
            path.AddLine(normalized.Location, inner.Location);

            path.StartFigure();
            path.AddLine(new PointF(normalized.Left, normalized.Bottom), new PointF(inner.Left, inner.Bottom));

            path.StartFigure();
            path.AddLine(new PointF(normalized.Right, normalized.Bottom), new PointF(inner.Right, inner.Bottom));

            path.StartFigure();
            path.AddLine(new PointF(normalized.Right, normalized.Top), new PointF(inner.Right, inner.Top));

            // The whole outline path, including the outer rectangle, is warped in one step.
            if (!e.Bounds.Equals(normalized))
                path.WarpPath(new PointF[]
                {
                    new PointF(e.Bounds.Left, e.Bounds.Top),
                    new PointF(e.Bounds.Right, e.Bounds.Top),
                    new PointF(e.Bounds.Left, e.Bounds.Bottom),
                }, normalized);
            // Outlined after the shading so the lines are drawn on top of it.
            OutlinePath(e, path, normalized);

            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Internal, so instances are created only within this assembly; it only forwards to the
        /// base.
        /// </summary>
        internal BevelShapeRenderer(IShape shape, Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.BevelShapeRendererModel model) : base(shape, model)
        {
        }

        /// <summary>
        /// Deserialization constructor; it only forwards to the base.
        /// </summary>
        private BevelShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
