/*
 * Draws a cube as a hexagonal outline whose depth is the base renderer's offset, with the top face
 * tinted white and the side face tinted black. It does this both through GDI+ painting and as
 * vector data. The offset is capped at the shorter side and flips sign with a vertical flip, and
 * its handle sits on the left edge. Both drawing routes work on raw bounds, use the same point
 * layout, and mirror the horizontal shift with the signs of the bounds. GetMargins reserves room
 * on the sides toward which the depth extends.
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
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Represents an <see cref="OffsetDrawingShapeRenderer{T}"/> that wraps a
    /// <see cref="CubeShapeRendererModel"/>.
    /// </summary>
    [Serializable]
    public sealed class CubeShapeRenderer : OffsetDrawingShapeRenderer<CubeShapeRendererModel>
    {
        #region Constructors

        internal CubeShapeRenderer(IShape shape, CubeShapeRendererModel model)
            : base(shape, model)
        {
        }

        #endregion

        #region Serializable Constructor

        /// <summary>
        /// Deserializes a <see cref="CubeShapeRenderer"/> from the specified <see cref="SerializationInfo"/>
        /// and <see cref="StreamingContext"/> instances.
        /// </summary>
        /// <param name="info">Container for the data required for serialization.</param>
        /// <param name="context">Contains the source and destination of the serialized stream.</param>
        private CubeShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Overrides

        #region OffsetDrawingShapeRenderer

        /// <summary>
        /// Caps the offset at the shorter side. Bounds of 200 by 80 with a relative dimension of 80
        /// allow 80 / 80 = 1.
        /// </summary>
        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            return Math.Min(Math.Abs(bounds.Width), Math.Abs(bounds.Height)) / Math.Abs(GetRelativeDimension(bounds));
        }

        /// <summary>
        /// Negates the relative dimension for a negative height, so the vertical offset still moves
        /// from Top toward the inside of a flipped rectangle.
        /// </summary>
        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float rd = relativeDimension;

            if (bounds.Height < 0)
                rd *= -1.0f;

            return rd;
        }

        /// <summary>
        /// Places the handle on the left edge, the offset in pixels below Top, which is the front
        /// face's top-left corner.
        /// </summary>
        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left, r.Top + GetOffsetInPixels(r));
        }

        /// <summary>
        /// Emits no vector data for zero-width or zero-height bounds.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            RectangleF normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);

            if (!FloatingPointHelper.Equal(normalizedBounds.Width, 0.0f) && !FloatingPointHelper.Equal(normalizedBounds.Height, 0.0f))
            {
                AddToVectorData(e);
            }
        }

        private void AddToVectorData(VectorDataArgs e)
        {
            bwVectorData vectorData = e.VectorData;
            RectangleF r = e.Bounds;
            float offsetInPixels = GetOffsetInPixels(r);
            // The horizontal shift is the pixel offset with its sign toggled once for each
            // negative dimension. With width -100, height 80 and a 20-pixel offset it becomes -20,
            // and Left + (-20) still moves toward Right.
            float flippedOffsetInPixels = offsetInPixels;

            if (r.Width < 0)
                flippedOffsetInPixels *= -1.0f;
            if (r.Height < 0)
                flippedOffsetInPixels *= -1.0f;

            // Traces the silhouette: from the back-left corner of the top edge down the front's
            // left side, along the bottom, and up the back's right side to the top-right corner.
            PointF[] drawPoints = new PointF[] {
                    new PointF(r.Left + flippedOffsetInPixels, r.Top),
                    new PointF(r.Left, r.Top + offsetInPixels),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Right - flippedOffsetInPixels, r.Bottom),
                    new PointF(r.Right, r.Bottom - offsetInPixels),
                    new PointF(r.Right, r.Top)
                };
            vectorData.DrawPolygon(drawPoints);
            vectorData.EndPath();

            // ef is the front face's top-right corner, where the visible inner edges meet.
            PointF ef = new PointF(r.Right - flippedOffsetInPixels, r.Top + offsetInPixels);

            // The faces are filled without a stroke, and the inner edges are stroked after
            // SetLineStyle.
            vectorData.ClearLineStyle();
            if (!FloatingPointHelper.Equal(offsetInPixels, 0.0f))
            {
                IAppearance appearance = e.Appearance;
                // Uses the same opacity rule as the can lid: 0 for no fill or background only,
                // otherwise 50, scaled by the fill's alpha when the fill is solid.
                int alpha = 50;
                if (appearance.FillType == FillType.None || e.BackgroundOnly)
                    // do not draw a background
                    alpha = 0;
                else if (appearance.FillType == FillType.Solid)
                {
                    alpha = (int)Math.Round(alpha / 255.0f * appearance.SolidFill.Color.ToColor(this.Shape.ThemeColors, this.Shape.ColorScheme).A);
                }

                vectorData.StartSolidFill(Color.FromArgb(alpha, 255, 255, 255));
                // The top face runs through the top-right corner, ef, the front top-left corner
                // and the back top-left corner.
                drawPoints = new PointF[] {
                    new PointF(r.Right, r.Top),
                    ef,
                    new PointF(r.Left, r.Top + offsetInPixels),
                    new PointF(r.Left + flippedOffsetInPixels, r.Top)
                    };
                vectorData.DrawLines(drawPoints);
                vectorData.EndPath();

                // The side face (top-right, ef, front bottom-right, back bottom-right) is shaded
                // black at the same alpha. A zero alpha starts no second fill.
                if(alpha > 0)
                    vectorData.StartSolidFill(Color.FromArgb(alpha, 0, 0, 0));
                drawPoints = new PointF[] {
                    new PointF(r.Right, r.Top),
                    ef,
                    new PointF(r.Right - flippedOffsetInPixels, r.Bottom),
                    new PointF(r.Right, r.Bottom - offsetInPixels)
                    };
                vectorData.DrawLines(drawPoints);
                vectorData.EndPath();
                vectorData.EndFill();

                // Strokes the inner edges: top-right to ef to front top-left, and ef down to front
                // bottom-right.
                vectorData.SetLineStyle();
                vectorData.DrawLines(new PointF[] { new PointF(r.Right, r.Top), ef, new PointF(r.Left, r.Top + offsetInPixels) });
                vectorData.DrawLine(ef, new PointF(r.Right - flippedOffsetInPixels, r.Bottom));
            }

        }

        /// <summary>
        /// Fills the silhouette, overlays the two tinted faces, then outlines the silhouette
        /// together with the inner edges. The stored path includes those edge lines.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();

            RectangleF r = e.Bounds;
            float offsetInPixels = GetOffsetInPixels(r);
            float flippedOffsetInPixels = offsetInPixels;

            if (r.Width < 0)
                flippedOffsetInPixels *= -1.0f;
            if (r.Height < 0)
                flippedOffsetInPixels *= -1.0f;

            PointF[] points = new PointF[] {
                    new PointF(r.Left + flippedOffsetInPixels, r.Top),
                    new PointF(r.Left, r.Top + offsetInPixels),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Right - flippedOffsetInPixels, r.Bottom),
                    new PointF(r.Right, r.Bottom - offsetInPixels),
                    new PointF(r.Right, r.Top)
                    };
            path.AddPolygon(points);
            FillPath(e, path);

            PointF ef = new PointF(r.Right - flippedOffsetInPixels, r.Top + offsetInPixels);

            if (!FloatingPointHelper.Equal(offsetInPixels, 0.0f))
            {
                // Face opacity follows the appearance for the current paint state, or the
                // appearance carried by a MetafileState tag when one is present.
                IAppearance appearance = this.Shape.GetAppearanceFromPaintState(e.PaintState);
                MetafileState metafileState = e.Tag as MetafileState;

                if (metafileState != null)
                    appearance = metafileState.Appearance;

                int alpha = 50;

                if (appearance.FillType == FillType.None)
                    // do not draw a background
                    alpha = 0;
                else if (appearance.FillType == FillType.Solid)
                {
                    alpha = (int)Math.Round(alpha / 255.0f * appearance.SolidFill.Color.ToColor(this.Shape.ThemeColors, this.Shape.ColorScheme).A);
                }

                using (GraphicsPath topPath = new GraphicsPath())
                {
                    PointF[] topPoints = new PointF[]
                    {
                        new PointF(r.Right, r.Top),
                        ef,
                        new PointF(r.Left, r.Top + offsetInPixels),
                        new PointF(r.Left + flippedOffsetInPixels, r.Top)
                    };
                    topPath.AddLines(topPoints);

                    // The tints are painted straight to e.Graphics and are not part of the stored
                    // path.
                    if (alpha > 0)
                    {
                        using (var fillbrush = new System.Drawing.SolidBrush(Color.FromArgb(alpha, 255, 255, 255)))
                            e.Graphics.FillPath(fillbrush, topPath);
                    }
                }

                using (GraphicsPath shadedPath = new GraphicsPath())
                {
                    PointF[] shadedPoints = new PointF[]
                    {
                        new PointF(r.Right, r.Top),
                        ef,
                        new PointF(r.Right - flippedOffsetInPixels, r.Bottom),
                        new PointF(r.Right, r.Bottom - offsetInPixels)
                    };
                    shadedPath.AddLines(shadedPoints);

                    if (alpha > 0)
                    {
                        using (var fillbrush = new System.Drawing.SolidBrush(Color.FromArgb(alpha, 0, 0, 0)))
                            e.Graphics.FillPath(fillbrush, shadedPath);
                    }
                }

                // Appends the inner edges to the silhouette so that one OutlinePath call strokes
                // everything. The second run goes from ef to the front bottom-right corner and
                // back to ef.
                path.AddLines(new PointF[] { new PointF(r.Right, r.Top), ef, new PointF(r.Left, r.Top + offsetInPixels) });
                path.AddLines(new PointF[] { ef, new PointF(r.Right - flippedOffsetInPixels, r.Bottom), ef });
            }

            OutlinePath(e, path);

            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Reserves room for the depth. pixelOffset is the ceiling of height times offset, taken as
        /// an absolute value; height 80 and offset 0.25 give 20. It goes on the right (left for a
        /// negative width) and the top (bottom for a negative height). Zero-size bounds leave every
        /// margin at 0.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            float offset = GetOffset(bounds);
            int pixelOffset = (int)Math.Abs(Math.Ceiling(bounds.Height * offset));
            margins.SetAll(0);
            if (!FloatingPointHelper.Equal(bounds.Width, 0.0f) && !FloatingPointHelper.Equal(bounds.Height, 0.0f))
            {
                if (bounds.Width < 0)
                    margins.Left = pixelOffset;
                else
                    margins.Right = pixelOffset;

                if (bounds.Height < 0)
                    margins.Bottom = pixelOffset;
                else
                    margins.Top = pixelOffset;
            }
            return margins;
        }

        #endregion

        #endregion
    }



}
