/*
 * Builds and paints an n-sided polygon inside a bounding rectangle. AddToPath normalizes the
 * bounds and then picks a point set: fixed hand-tuned points for five to eight sides, or a general
 * radial construction for any other count. It then closes the figures and warps the path back to
 * the original bounds, and OnPaintAppearance fills, outlines, transforms and stores that path.
 * Only hexagons and octagons have an adjustment handle, whose corner inset comes from the base
 * class offset and is capped by GetMaximumRelativeOffset. The side count lives in the model, and
 * legacy streams restore it under the "sides" key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class PolygonShapeRenderer : OffsetDrawingShapeRenderer<PolygonShapeRendererModel>, IPolygonShapeRenderer
    {
        private static class SerializationConstants
        {
            public const string Sides = "sides";
        }

        /// <summary>
        /// Reads and writes Model.Sides directly, casting on read; the setter stores the value as
        /// given, with no clamping.
        /// </summary>
        public int Sides
        {
            get => (int)Model.Sides;
            set => Model.Sides = value;
        }

        private bool IsPentagon()
        {
            return Sides == 5;
        }

        private bool IsHexagon()
        {
            return Sides == 6;
        }

        private bool IsHeptagon()
        {
            return Sides == 7;
        }

        private bool IsOctagon()
        {
            return Sides == 8;
        }

        /// <summary>
        /// Upper bound for the relative offset. Hexagons use half the width divided by the relative
        /// dimension: width 200 with a relative dimension of 100 gives 1. Octagons cap at 0.5 and
        /// every other count returns 1.
        /// </summary>
        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            if (IsHexagon())
            {
                return Math.Abs(bounds.Width) / 2f / Math.Abs(GetRelativeDimension(bounds));
            }
            if (IsOctagon())
            {
                return 0.5f;
            }

            return 1f;
        }

        /// <summary>
        /// Turns a dragged handle position back into a relative offset: x 130 on a rectangle
        /// starting at 100 with relative dimension 60 gives (130 - 100) / 60 = 0.5.
        /// </summary>
        protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
        {
            return (p.X - r.Left) / GetRelativeDimension(r);
        }

        /// <summary>
        /// A negative width negates the relative dimension, so offsets on a horizontally mirrored
        /// shape keep the sign of the bounds.
        /// </summary>
        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            var value = relativeDimension;
            if (bounds.Width < 0)
            {
                value *= -1;
            }
            return value;
        }

        /// <summary>
        /// Places the handle on the top edge at the pixel offset from the left, the same spot as
        /// the top-left vertex that AddHexagon and AddOctagon produce (r.Left + offset, r.Top).
        /// </summary>
        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Left + GetOffsetInPixels(bounds), r.Top);
        }

        /// <summary>
        /// Only hexagons and octagons use the inset, so other side counts get no handles; the next
        /// two overrides likewise refuse hit tests and ignore drags for them.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            if (IsHexagon() || IsOctagon())
            {
                return base.GetHandlePoints(r);
            }
            return new PointF[0];
        }

        protected override bool HandleContains(int x, int y)
        {
            return (IsHexagon() || IsOctagon()) && base.HandleContains(x, y);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (IsHexagon() || IsOctagon())
            {
                base.SetHandlePos(r, p);
            }
        }

        /// <summary>
        /// Point formulas assume positive width and height, so geometry is built on the normalized
        /// rectangle; Warp then maps it using the original, possibly negative, bounds.
        /// CloseAllFigures is needed for AddPolygon's open chain of lines, which lacks the closing
        /// edge.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var r = bounds.NormalizeRectangle();
            if (IsPentagon())
            {
                AddPentagon(path, r);
            }
            else if (IsHexagon())
            {
                AddHexagon(path, r);
            }
            else if (IsHeptagon())
            {
                AddHeptagon(path, r);
            }
            else if (IsOctagon())
            {
                AddOctagon(path, r);
            }
            else
            {
                AddPolygon(path, r);
            }
            path.CloseAllFigures();
            Warp(path, bounds, r);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // Fill and outline work on the untransformed path; TransformPath runs afterwards, and
            // SetPath stores the transformed result.
            var path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            var normalizedRectangle = e.Bounds.NormalizeRectangle();
            FillAndOutlinePath(e, path, normalizedRectangle);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Fixed proportions, so the pentagon stretches with the rectangle rather than staying
        /// regular; on 100x100 the points are (50,0), (100,38), (80,100), (20,100), (0,38).
        /// </summary>
        private void AddPentagon(GraphicsPath path, RectangleF r)
        {
            var points = new List<PointF>();
            points.Add(new PointF(r.Left + r.Width / 2f, r.Top));
            points.Add(new PointF(r.Right, r.Top + r.Height * 0.38f));
            points.Add(new PointF(r.Right - r.Width * 0.2f, r.Bottom));
            points.Add(new PointF(r.Left + r.Width * 0.2f, r.Bottom));
            points.Add(new PointF(r.Left, r.Top + r.Height * 0.38f));
            path.AddPolygon(points.ToArray());
        }

        /// <summary>
        /// Left and right points sit at mid-height, and the offset pulls the four top and bottom
        /// corners inward; on 100x60 with offset 25 the points are (100,30), (75,60), (25,60),
        /// (0,30), (25,0), (75,0).
        /// </summary>
        private void AddHexagon(GraphicsPath path, RectangleF r)
        {
            var points = new List<PointF>();
            var offset = GetOffsetInPixels(r);
            points.Add(new PointF(r.Right, r.Top + r.Height / 2f));
            points.Add(new PointF(r.Right - offset, r.Bottom));
            points.Add(new PointF(r.Left + offset, r.Bottom));
            points.Add(new PointF(r.Left, r.Top + r.Height / 2f));
            points.Add(new PointF(r.Left + offset, r.Top));
            points.Add(new PointF(r.Right - offset, r.Top));
            path.AddPolygon(points.ToArray());
        }

        /// <summary>
        /// Fixed ratios: apex at top centre, shoulders 10% in and 20% down, widest points 35% up
        /// from the bottom, base corners 25% in from each side.
        /// </summary>
        private void AddHeptagon(GraphicsPath path, RectangleF r)
        {
            var points = new List<PointF>();
            points.Add(new PointF(r.Left + r.Width / 2f, r.Top));
            points.Add(new PointF(r.Right - r.Width * 0.1f, r.Top + r.Height * 0.2f));
            points.Add(new PointF(r.Right, r.Bottom - r.Height * 0.35f));
            points.Add(new PointF(r.Right - r.Width * 0.25f, r.Bottom));
            points.Add(new PointF(r.Left + r.Width * 0.25f, r.Bottom));
            points.Add(new PointF(r.Left, r.Bottom - r.Height * 0.35f));
            points.Add(new PointF(r.Left + r.Width * 0.1f, r.Top + r.Height * 0.2f));
            path.AddPolygon(points.ToArray());
        }

        /// <summary>
        /// Each corner is cut by the same pixel offset in x and y, so the cuts are 45-degree
        /// diagonals at any aspect ratio; on 100x100 with offset 30 the points run (100,30),
        /// (100,70), (70,100), (30,100), (0,70), (0,30), (30,0), (70,0).
        /// </summary>
        private void AddOctagon(GraphicsPath path, RectangleF r)
        {
            var points = new List<PointF>();
            var offset = GetOffsetInPixels(r);
            points.Add(new PointF(r.Right, r.Top + offset));
            points.Add(new PointF(r.Right, r.Bottom - offset));
            points.Add(new PointF(r.Right - offset, r.Bottom));
            points.Add(new PointF(r.Left + offset, r.Bottom));
            points.Add(new PointF(r.Left, r.Bottom - offset));
            points.Add(new PointF(r.Left, r.Top + offset));
            points.Add(new PointF(r.Left + offset, r.Top));
            points.Add(new PointF(r.Right - offset, r.Top));
            path.AddPolygon(points.ToArray());
        }

        /// <summary>
        /// Places n points on a circle of diameter min(w, h) around the centre. Points left and
        /// right of the centre (or above and below, for tall rectangles) are then pushed outward by
        /// half the size difference so the shape fills the rectangle. Points exactly on the centre
        /// line stay put.
        /// </summary>
        private void AddPolygon(GraphicsPath path, RectangleF r)
        {
            var w = r.Width;
            var h = r.Height;

            var n = Sides;
            var angle = 360f / n;
            var minDim = Math.Min(w, h);
            // Despite their names, halfWidth and halfHeight are the centre coordinates, not half
            // sizes.
            var halfWidth = r.Left + w / 2;
            var halfHeight = r.Top + h / 2;
            // Even counts are rotated by half a step: n = 4 gives angle 90 and offset 45, so
            // points fall at 135, 225, 315 and 405 degrees.
            var offsetAngle = (n % 2f).Equal(0) ? angle / 2 : 0f;
            var center = new PointF(halfWidth, halfHeight);
            var prev = PointF.Empty;
            for (var i = 0; i < n; i++)
            {
                var point = DrawingShapeLayer.GetPoint(center, minDim / 2, angle * (i + 1) + offsetAngle);
                if (w > h)
                {
                    if (point.X < center.X)
                    {
                        point = new PointF(point.X - (w - h) / 2, point.Y);
                    }
                    else if (point.X > center.X)
                    {
                        point = new PointF(point.X + (w - h) / 2, point.Y);
                    }
                }
                else if (h > w)
                {
                    if (point.Y < center.Y)
                    {
                        point = new PointF(point.X, point.Y - (h - w) / 2);
                    }
                    else if (point.Y > center.Y)
                    {
                        point = new PointF(point.X, point.Y + (h - w) / 2);
                    }
                }
                // The first point only seeds prev, and each later point adds a line from the one
                // before; the last-to-first edge comes from CloseAllFigures in AddToPath. A point
                // computed exactly at (0,0) also reads as empty and draws no line into it.
                if (!prev.IsEmpty)
                {
                    path.AddLine(prev, point);
                }
                prev = point;
            }
        }

        #region Legacy serialization

        internal PolygonShapeRenderer(IShape shape, PolygonShapeRendererModel model) : base (shape, model)
        {

        }

        private PolygonShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// The base class gets first claim on each entry; only entries it rejects are checked for
        /// the "sides" integer, and returning false leaves the entry unhandled.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            var sides = 0;
            if (Serialization.GetInt32(entry, c, SerializationConstants.Sides, ref sides))
            {
                Model.Sides = sides;
                return true;
            }

            return false;
        }

        #endregion
    }
}
