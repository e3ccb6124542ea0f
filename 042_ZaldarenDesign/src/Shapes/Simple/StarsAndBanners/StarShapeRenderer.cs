/*
 * Renderer for a star with a configurable point count, built on the single-handle radius logic.
 * Setting Points resets the relative radius to a preset for that count; after that, the handle
 * above the centre lets the radius be dragged between 0 and 1. AddToPath alternates tip vertices
 * at half the smaller side with vertices at half the radius length, then passes the path to Warp.
 * The count is saved next to the base radius in XML and binary serialization, and both readers
 * assign the field directly so the saved radius survives.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    [Serializable]
    public sealed class StarShapeRenderer : RadiusDrawingShapeRenderer, IStarShapeRenderer
    {
        /// <summary>
        /// Local name in XML.
        /// </summary>
        public const string LocalName = "star";

        protected override XName XName => LocalName;

         /// <summary>
         /// This field initializer runs before the base constructor, so DefaultRadius sees 4 and
         /// yields 0.25 during construction.
         /// </summary>
         private int points = 4;

        public StarShapeRenderer(IShape shape)
            : base(shape)
        {
        }

        public StarShapeRenderer(IShape shape, int points)
         : this(shape)
        {
            // Runs after the base constructor has set the default radius, so the preset for the
            // given count replaces it.
            Points = points;
        }

        public StarShapeRenderer(StarShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Assigns the field instead of Points, so the radius copied by the base is kept rather
            // than reset to the preset.
            this.points = other.points;
        }

        public StarShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected override float DefaultRadius => Points == 5 ? 0.28f : 0.25f;

        /// <summary>
        /// Max radius as proportion of width.
        /// </summary>
        public override float GetMaximumRelativeRadius(RectangleF bounds)
        {
            // At 1 the in-between vertices sit as far from the centre as the tips.
            return 1;
        }

        protected override PointF GetRadiusCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // Puts the handle on the vertical centre line, above the centre by half the radius
            // length. Example: bounds (0, 0, 100, 100) with radius 0.5 give 50 pixels and a handle
            // at (50, 25).
            return new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2 - GetRadiusInPixels(r) / 2);
        }

        protected override float GetRadiusFromHandlePos(RectangleF r, PointF p)
        {
            // Inverts GetRadiusCore for square bounds. With Top 0, a relative dimension of 100 and
            // the pointer at Y 25, the result is 1 - 25 / 50 = 0.5.
            return 1 - (p.Y - r.Top) / (GetRelativeDimension(r) / 2);
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float dimension = relativeDimension;
            // A negative height gives a negative dimension, so the radius length and the handle
            // offset change direction with flipped bounds.
            if (bounds.Height < 0)
            {
                dimension *= -1;
            }

            return dimension;
        }

        /// <summary>
        /// Number of points of the star.
        /// </summary>
        public int Points
        {
            get => points;
            set
            {
                points = value;

                float proportionalRadius;

                // Presets: 5 gives 0.3839, 6 gives 0.5769 and 8 or more give 0.8. Other counts use
                // 0.3 + points / 32, so 4 gives 0.425 and 7 gives 0.51875.
                switch (points)
                {
                    case 5:
                        proportionalRadius = 0.3839f;

                        break;

                    case 6:
                        proportionalRadius = 0.5769f;
                        break;

                    case >= 8:
                        proportionalRadius = 0.8f;

                        break;

                    default:
                        proportionalRadius = 0.3f + points / 32f;
                        break;
                }

                // Writes the field directly. A count change therefore records no undo step, skips
                // the constraint, leaves VertexSet untouched and does not mark the renderer dirty.
                radius = proportionalRadius;
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = bounds.NormalizeRectangle();
            float width = r.Width;
            float height = r.Height;
            float radiuspx = GetRadiusInPixels(r);

            float size = Math.Min(width, height);
            float outerRadius = radiuspx / 2;
            float cx = r.Left + width / 2F;
            float cy = r.Top + height / 2F;

            float pts = Points;
            // Example for 5 points: tips every 72 degrees at 72 through 360, and in-between
            // vertices 36 degrees further on, at 108 through 396.
            float angle = 360.0F / pts;
            float half = angle / 2F;

            PointF startP = new PointF(cx, cy);
            PointF prevP = PointF.Empty, p1, p2;

            for (int i = 0; i < pts; i++)
            {
                float degree = (angle * (i + 1)) + 0F;
                p1 = DrawingShapeLayer.GetPoint(startP, size / 2, degree);
                p2 = DrawingShapeLayer.GetPoint(startP, outerRadius, degree + half);

                // Skipped only on the first pass, so each later tip is joined from the previous
                // in-between vertex; CloseAllFigures then joins the last in-between vertex back to
                // the first tip.
                if (prevP != PointF.Empty)
                {
                    path.AddLine(prevP, p1);
                }

                path.AddLine(p1, p2);

                prevP = p2;
            }

            path.CloseAllFigures();

            // Reference rectangle for Warp: a square of the smaller side, centred in r. For 5 and
            // 6 points the path's own bounds are used instead.
            var nr = new RectangleF(r.Left + (r.Width - size) / 2, r.Top + (r.Height - size) / 2, size, size);

            if (points == 5 || points == 6) nr = path.GetBounds();

            Warp(path, bounds, nr);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);

            RectangleF r = e.Bounds.NormalizeRectangle();
            FillAndOutlinePath(e, path, r);

            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement e = base.CreateXElement(writer);
            e.Add(new XAttribute("points", points));
            return e;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // Assigns the field instead of Points, so the radius read by base.ReadXElement is not
            // replaced by the preset. The attribute must be present for the int conversion.
            points = (int)xelement.Attribute("points");
        }

        private StarShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Required to match signature though context is not used")]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("points", points);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Like ReadXElement, this sets the field without the preset, and only for entries the
            // base does not consume.
            return base.SetObjectData(entry, c, context)
            || Serialization.GetInt32(entry, c, "points", ref points);
        }
    }
}
