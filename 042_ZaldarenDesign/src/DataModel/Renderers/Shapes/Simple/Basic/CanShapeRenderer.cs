/*
 * Draws a can (a cylinder) whose lid is an ellipse as tall as an adjustable offset. It draws the
 * can in two ways: as GDI+ paths in OnPaintAppearance and as vector data in GetVectorData. The
 * offset comes from the base renderer through GetOffsetInPixels. The overrides here cap it at half
 * the height, make its sign follow a vertical flip, and put its drag handle at the horizontal
 * centre. Both drawing routes build the same closed body outline, warp it and fill it, lay a
 * translucent white ellipse over the lid, and stroke the visible edges apart from the filled body.
 * When the offset is zero or NaN, both fall back to a plain rectangle.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes;
using Zaldaren.Utility;
using Zaldaren.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;


namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Represents an <see cref="OffsetDrawingShapeRenderer{T}"/> that wraps a <see cref="CanShapeRendererModel"/>.
    /// </summary>
    [Serializable]
    public sealed class CanShapeRenderer : OffsetDrawingShapeRenderer<CanShapeRendererModel>
    {
        #region Constructors

        internal CanShapeRenderer(IShape shape, CanShapeRendererModel model)
            : base(shape, model)
        {
        }

        #endregion

        #region Overrides

        #region OffsetDrawingShapeRenderer

        /// <summary>
        /// Caps the offset so the lid ellipse takes at most half the shape's height. With height
        /// 100 and a relative dimension of 100, the maximum is 100 / 2 / 100 = 0.5. The absolute
        /// values keep the cap positive for flipped bounds.
        /// </summary>
        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            return Math.Abs(bounds.Height) / 2 / Math.Abs(GetRelativeDimension(bounds));
        }

        /// <summary>
        /// Negates the relative dimension when the bounds are flipped vertically, so the offset
        /// measured from Top still moves toward the inside of a negative-height rectangle.
        /// </summary>
        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float rd = relativeDimension;

            if (bounds.Height < 0)
                rd *= -1.0f;

            return rd;
        }

        /// <summary>
        /// Places the offset handle at the horizontal centre and GetOffsetInPixels below Top, which
        /// is the lower edge of a lid ellipse drawn at the top.
        /// </summary>
        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            RectangleF r = bounds;

            return new PointF(r.Left + (r.Width / 2.0f), r.Top + GetOffsetInPixels(bounds));
        }

        /// <summary>
        /// Zero-width or zero-height bounds emit no vector data. The test uses normalized bounds,
        /// so a negative size counts by its magnitude.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            RectangleF normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);

            if (!FloatingPointHelper.Equal(normalizedBounds.Width, 0.0f) && !FloatingPointHelper.Equal(normalizedBounds.Height, 0.0f))
            {
                AddToVectorData(e);
            }
        }

        /// <summary>
        /// Writes the can into the vector stream in three passes: the warped body path with the
        /// line style cleared, then the lid ellipse filled in translucent white, then the visible
        /// edges with the line style restored. Each drawn piece is followed by EndPath.
        /// </summary>
        private void AddToVectorData(VectorDataArgs e)
        {
            bwVectorData vectorData = e.VectorData;
            RectangleF r = e.Bounds;
            RectangleF normalizedBounds = ImagingHelper.NormalizeRectangle(r);
            // All coordinates below come from normalizedBounds, while the vertical flip is handled
            // by branching on the sign of the raw r.Height.
            float offsetInPixels = GetOffsetInPixels(normalizedBounds);

            // With no lid height there is nothing cylindrical to draw. The shape goes out as its
            // plain rectangle, and the method returns before any line-style or fill change.
            if (FloatingPointHelper.Equal(offsetInPixels, 0.0f) || Single.IsNaN(offsetInPixels))
            {
                vectorData.DrawRectangle(normalizedBounds);
                return;
            }

            // The body goes out without a stroke; its edges are stroked piece by piece after
            // SetLineStyle further down.
            vectorData.ClearLineStyle();

            IAppearance appearance = e.Appearance;
            // Sets the lid highlight opacity. It is 50 by default and 0 when there is no fill or
            // only the background is wanted. For a solid fill it is 50 scaled by the fill colour's
            // alpha, so alpha 128 gives round(50 / 255 * 128) = 25.
            int alpha = 50;
            if (appearance.FillType == FillType.None || e.BackgroundOnly)
            {
                // do not draw a background
                alpha = 0;
            }
            else if (appearance.FillType == FillType.Solid)
            {
                alpha = (int)Math.Round(alpha / 255.0f * appearance.SolidFill.Color.ToColor(this.Shape.ThemeColors, this.Shape.ColorScheme).A);
            }

            // Builds the body outline as one closed figure: the left side from bottom to top, the
            // upper half of the lid ellipse (start 180, sweep 180), the right side, and the lower
            // half of a same-height ellipse at the bottom.
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddLine(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Left, normalizedBounds.Top + offsetInPixels);
                path.AddArc(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels, 180, 180);
                path.AddLine(normalizedBounds.Right, normalizedBounds.Top + offsetInPixels, normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels);
                path.AddArc(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels, 0, 180);
                path.CloseAllFigures();
                // Warp receives both the raw and the normalized bounds. The warped points and
                // point types are copied into the vector data before the GraphicsPath is disposed.
                Warp(path, r, normalizedBounds);
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
            vectorData.EndPath();

            // The lid sits at the top of the normalized rectangle for a positive height and at its
            // bottom when the shape is flipped vertically.
            vectorData.StartSolidFill(Color.FromArgb(alpha, 255, 255, 255));
            if (r.Height > 0)
                vectorData.DrawEllipse(new RectangleF(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels));
            else
                vectorData.DrawEllipse(new RectangleF(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels));
            vectorData.EndFill();
            vectorData.EndPath();

            // Restores the stroke that was cleared before the body and lid were emitted.
            vectorData.SetLineStyle();

            // The sides run between the mid-lines of the two end ellipses (offset / 2 in from each
            // edge). The lid is stroked as a full ellipse, and only the front half of the opposite
            // end is drawn, as an arc. The else branch mirrors this for a vertically flipped
            // shape.
            if (r.Height > 0)
            {
                vectorData.DrawLine(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f);
                vectorData.EndPath();
                vectorData.DrawEllipse(new RectangleF(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels));
                vectorData.EndPath();
                vectorData.DrawLine(normalizedBounds.Right, normalizedBounds.Top + offsetInPixels / 2.0f, normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels / 2.0f);
                vectorData.EndPath();
                vectorData.DrawArc(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels, 0, 180);
            }
            else
            {
                vectorData.DrawLine(normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f);
                vectorData.EndPath();
                vectorData.DrawEllipse(new RectangleF(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels));
                vectorData.EndPath();
                vectorData.DrawLine(normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels / 2.0f, normalizedBounds.Right, normalizedBounds.Top + offsetInPixels / 2.0f);
                vectorData.EndPath();
                vectorData.DrawArc(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels, 180, 180);
            }
        }

        /// <summary>
        /// Paints the can with GDI+: it fills the body, overlays the lid, and outlines an open path
        /// of visible edges. Only the closed body path, or the fallback rectangle, is transformed
        /// and stored with SetPath; the outline figures are not.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            RectangleF normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);
            float offsetInPixels = GetOffsetInPixels(normalizedBounds);

            // For a degenerate offset, the rectangle is filled and is outlined only when the
            // shape's shadow is not an inner one.
            if (FloatingPointHelper.Equal(offsetInPixels, 0.0f) || Single.IsNaN(offsetInPixels))
            {
                // Draw Rectangle
                path.AddRectangle(normalizedBounds);
                FillPath(e, path, normalizedBounds);
                if (!Shape.Appearance.Shadow.Inner)
                    OutlinePath(e, path, normalizedBounds);
            }
            else
            {
                // Builds the same body outline as the vector version and warps it before filling.
                path.AddLine(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Left, normalizedBounds.Top + offsetInPixels);
                path.AddArc(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels, 180, 180);
                path.AddLine(normalizedBounds.Right, normalizedBounds.Top + offsetInPixels, normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels);
                path.AddArc(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels, 0, 180);
                path.CloseAllFigures();
                Warp(path, e.Bounds, normalizedBounds);
                FillPath(e, path, normalizedBounds);

                // Draw circle
                using (System.Drawing.Drawing2D.GraphicsPath circlePath = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    // This lid overlay uses a fixed white at alpha 50, not the fill-scaled alpha
                    // of the vector version. Its position follows the sign of e.Bounds.Height.
                    if (e.Bounds.Height > 0)
                        circlePath.AddEllipse(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels);
                    else
                        circlePath.AddEllipse(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels);
                    using (var fillbrush = new System.Drawing.SolidBrush(Color.FromArgb(50, 255, 255, 255)))
                        e.Graphics.FillPath(fillbrush, circlePath);
                }
                // StartFigure begins a new figure, so the segments on each side of it are not
                // joined by a connecting line. In the positive-height branch the right side and
                // the bottom arc share one figure and are joined.
                using (var openPath = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    if (e.Bounds.Height > 0)
                    {
                        openPath.AddLine(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f);
                        openPath.StartFigure();
                        openPath.AddEllipse(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels);
                        openPath.StartFigure();
                        openPath.AddLine(normalizedBounds.Right, normalizedBounds.Top + offsetInPixels / 2.0f, normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels / 2.0f);
                        openPath.AddArc(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels, 0, 180);
                        openPath.StartFigure();
                        openPath.AddLine(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f);
                    }
                    else
                    {
                        openPath.AddLine(normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f);
                        openPath.StartFigure();
                        openPath.AddEllipse(normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels, normalizedBounds.Width, offsetInPixels);
                        openPath.StartFigure();
                        openPath.AddLine(normalizedBounds.Right, normalizedBounds.Bottom - offsetInPixels / 2.0f, normalizedBounds.Right, normalizedBounds.Top + offsetInPixels / 2.0f);
                        openPath.StartFigure();
                        openPath.AddArc(normalizedBounds.Left, normalizedBounds.Top, normalizedBounds.Width, offsetInPixels, 180, 180);
                        openPath.StartFigure();
                        openPath.AddLine(normalizedBounds.Left, normalizedBounds.Top + offsetInPixels / 2.0f, normalizedBounds.Left, normalizedBounds.Bottom - offsetInPixels / 2.0f);
                    }
                    OutlinePath(e, openPath, normalizedBounds);
                }
            }

            // The stored path is the closed body or the rectangle, transformed by the shape's
            // bounds after painting.
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        #endregion

        #endregion

        #region Serializable Constructor

        /// <summary>
        /// Deserializes a <see cref="CanShapeRenderer"/> from the specified <see cref="SerializationInfo"/>
        /// and <see cref="StreamingContext"/> instances.
        /// </summary>
        /// <param name="info">Container for the data required for serialization.</param>
        /// <param name="context">Contains the source and destination of the serialized stream.</param>
        private CanShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
