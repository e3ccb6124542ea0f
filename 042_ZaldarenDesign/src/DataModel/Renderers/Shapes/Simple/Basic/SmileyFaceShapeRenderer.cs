/*
 * Draws a smiley face: an ellipse filling the bounds, a mouth whose curve comes from a vertical
 * offset, and two eyes. OnPaintAppearance paints through Graphics, while GetVectorData emits the
 * same geometry as vector commands. Both compute mouth and eye geometry with the same ratios, so a
 * change to one needs matching in the other. The offset is a fraction of the height with limits of
 * 0.6 and 0.8, and 0.7 gives a flat mouth. The eyes get a translucent black overlay whose alpha
 * follows the fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class SmileyFaceShapeRenderer : OffsetDrawingShapeRenderer<SmileyFaceShapeRendererModel>, ISmileyFaceShapeRenderer
    {
        internal SmileyFaceShapeRenderer(IShape shape, SmileyFaceShapeRendererModel model) : base(shape, model)
        {
        }

        private SmileyFaceShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            return 0.8f;
        }

        /// <summary>
        /// Together with the 0.8 maximum above, this brackets the offset around 0.7, so the mouth
        /// can curve either way by at most a tenth of the face height.
        /// </summary>
        protected override float MinimumRelativeOffset => 0.6f;

        /// <summary>
        /// The offset is measured against the height, and the flipped dimension below is returned
        /// unchanged, so negative bounds don't alter it here.
        /// </summary>
        protected override float GetRelativeDimension(RectangleF bounds)
        {
            return bounds.Height;
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            return relativeDimension;
        }

        /// <summary>
        /// The handle sits on the vertical centre line, the pixel offset below the top edge.
        /// </summary>
        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Left + r.Width / 2, r.Top + GetOffsetInPixels(bounds));
        }

        /// <summary>
        /// Bounds with zero width or height emit no vector data.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            var r = e.Bounds.NormalizeRectangle();
            if (!r.Width.Equal(0) && !r.Height.Equal(0))
            {
                AddToVectorData(e);
            }
        }

        private void AddToVectorData(VectorDataArgs e)
        {
            var vectorData = e.VectorData;

            var bounds = e.Bounds;
            // Vector output uses a rectangle rounded to whole units, while painting uses the float
            // rectangle; the face ellipse is closed with EndFill and EndPath before the mouth
            // starts.
            var r = Rectangle.Round(bounds.NormalizeRectangle());

            var offset = GetOffset(r);
            vectorData.DrawEllipse(r.Left, r.Top, r.Width, r.Height);
            vectorData.EndFill();
            vectorData.EndPath();
            using (var smileyPath = new GraphicsPath())
            {
                // The mouth's half-height is the offset's distance from 0.7 times the face height;
                // the mouth is centred 70% down and spans the middle half of the width. Height 100
                // with offset 0.8 gives half-height 10 and a rectangle from y 60 to 80; a sweep of
                // +180 from 0 degrees follows the lower half, a smile, while offset 0.6 sweeps
                // -180 over the upper half, a frown.
                var mouthHeight = r.Height * Math.Abs(offset - 0.7f);
                var mouthRect = RectangleF.FromLTRB(
                    r.Left + r.Width * 0.25f,
                    r.Top + r.Height * 0.7f - mouthHeight,
                    r.Right - r.Width * 0.25f,
                    r.Top + r.Height * 0.7f + mouthHeight);
                // An arc needs a positive height, so an offset of exactly 0.7 falls back to a
                // straight line at mouth level.
                if (mouthRect.Height > 0)
                {
                    var startAngle = 0f;
                    var sweepAngle = 180 * (offset < 0.7f ? -1 : 1);
                    smileyPath.AddArc(mouthRect, startAngle, sweepAngle);
                }
                else
                {
                    smileyPath.AddLine(mouthRect.Left, mouthRect.Top, mouthRect.Right, mouthRect.Top);
                }


                Warp(smileyPath, bounds, r);
                vectorData.DrawPath(
                    smileyPath.GetBounds(),
                    smileyPath.PathData.Points,
                    smileyPath.PathData.Types);
            }
            vectorData.EndPath();

            // Eyes are circles 10% of the width across, placed 29% in from each side and 30% down.
            // With negative bounds height they are measured up from the bottom; on 200x100 that
            // gives a diameter of 20 and eyes at x 58 and 122, y 30.
            var oval = r.Width * 0.1f;
            using (var overlayPath = new GraphicsPath())
            {
                var dy = r.Height * 0.3f;
                var dx = r.Width * 0.29f;
                if (bounds.Height > 0)
                {
                    overlayPath.AddEllipse(r.Left + dx, r.Top + dy, oval, oval);
                    overlayPath.AddEllipse(r.Right - (dx + oval), r.Top + dy, oval, oval);
                }
                else
                {
                    overlayPath.AddEllipse(r.Left + dx, r.Bottom - (dy + oval), oval, oval);
                    overlayPath.AddEllipse(r.Right - (dx + oval), r.Bottom - (dy + oval), oval, oval);
                }
                var appearance = e.Appearance;
                // The overlay alpha starts at 50 of 255. It drops to 0 when the fill is disabled
                // or only the background is wanted. A solid fill scales it by the fill colour's
                // alpha: alpha 128 gives round(50 / 255 * 128) = 25.
                var appearanceAlpha = 50;
                if (appearance.FillType == FillType.FillDisabled || e.BackgroundOnly)
                {
                    appearanceAlpha = 0;
                }
                else if (appearance.FillType == FillType.SolidFill)
                {
                    appearanceAlpha = (int)Math.Round((double)((appearanceAlpha / 255f) * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A));
                }
                // Rescales the 0-255 alpha to 0-100 and truncates, so 50 becomes 19.
                vectorData.StartSolidFill(0, (int)((appearanceAlpha / 255f) * 100));
                vectorData.DrawPath(
                    overlayPath.GetBounds(),
                    overlayPath.PathData.Points,
                    overlayPath.PathData.Types);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            var bounds = e.Bounds;
            // Shrinks each dimension by one unit toward zero, keeping its sign: 100 becomes 99,
            // -100 becomes -99 and 0 stays 0. e.Bounds is overwritten, so later steps see the
            // reduced bounds.
            bounds.Width -= Math.Sign(bounds.Width);
            bounds.Height -= Math.Sign(bounds.Height);
            e.Bounds = bounds;
            var r = e.Bounds.NormalizeRectangle();
            var offset = GetOffset(r);
            path.AddEllipse(r);
            // The fill is drawn while the path holds only the face ellipse, so the mouth and eyes
            // added afterwards are outlined but not filled; StartFigure keeps the mouth a separate
            // figure.
            FillPath(e, path, r);
            path.StartFigure();
            var mouthHeight = r.Height * Math.Abs(offset - 0.7f);
            var mouthRect = RectangleF.FromLTRB(
                r.Left + r.Width * 0.25f, 
                r.Top + r.Height * 0.7f - mouthHeight, 
                r.Right - r.Width * 0.25f,
                r.Top + r.Height * 0.7f + mouthHeight);
            if (mouthRect.Height > 0)
            {
                var startAngle = 0f;
                var sweepAngle = 180 * (offset < 0.7f ? -1 : 1);
                path.AddArc(mouthRect, startAngle, sweepAngle);
            }
            else
            {
                path.AddLine(mouthRect.Left, mouthRect.Top, mouthRect.Right, mouthRect.Top);
            }

            float oval = r.Width * 0.1f;
            using (GraphicsPath overlayPath = new GraphicsPath())
            {
                var dy = r.Height * 0.3f;
                var dx = r.Width * 0.29f;
                if (e.Bounds.Height > 0)
                {
                    overlayPath.AddEllipse(r.Left + dx, r.Top + dy, oval, oval);
                    overlayPath.StartFigure();
                    overlayPath.AddEllipse(r.Right - (dx + oval), r.Top + dy, oval, oval);
                }
                else
                {
                    overlayPath.AddEllipse(r.Left + dx, r.Bottom - (dy + oval), oval, oval);
                    overlayPath.StartFigure();
                    overlayPath.AddEllipse(r.Right - (dx + oval), r.Bottom - (dy + oval), oval, oval);
                }
                // The paint-state appearance is replaced by the one carried in a MetafileState tag
                // when present; only a disabled fill zeroes the alpha on this path.
                var appearance = Shape.GetAppearanceFromPaintState(e.PaintState);
                if (e.Tag is MetafileState vectorState)
                {
                    appearance = vectorState.Appearance;
                }
                var appearanceAlpha = 50;
                if (appearance.FillType == FillType.FillDisabled)
                {
                    appearanceAlpha = 0;
                }
                else if (appearance.FillType == FillType.SolidFill)
                {
                    appearanceAlpha = (int)Math.Round((double)((appearanceAlpha / 255f) * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A));
                }
                // The overlay is painted directly with a black brush and is not part of the stored
                // path; at alpha 0 nothing is drawn.
                if (appearanceAlpha > 0)
                {
                    using (var b = new SolidBrush(Color.FromArgb(appearanceAlpha, 0, 0, 0)))
                    {
                        e.Graphics.FillPath(b, overlayPath);
                    }
                }
            }

            // The eye outlines reuse the 29% and 30% ratios of the top-row overlay and go into the
            // main path, which is warped, outlined, transformed and stored.
            path.StartFigure();
            path.AddEllipse(
                (r.Left + r.Width * 0.29f),
                (r.Top + r.Height * 0.3f),
                oval,
                oval);
            path.StartFigure();
            path.AddEllipse(
                (r.Right - (r.Width * 0.29f + oval)),
                (r.Top + r.Height * 0.3f),
                oval,
                oval);
            Warp(path, e.Bounds, r);
            OutlinePath(e, path, r);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
    }
}
