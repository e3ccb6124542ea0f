/*
 * Outline for the second explosion variant: a fixed list of 28 vertices, each placed as a fraction
 * of the rectangle's width and height. ExplosionShapeRenderer turns the list into one closed
 * polygon and warps it to the bounds, so this class only supplies the list and its XML name.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    /// <summary>
    /// Exposion.
    /// </summary>
    [Serializable]
    public sealed class Explosion2ShapeRenderer : ExplosionShapeRenderer
    {
        /// <summary>
        /// Local name in XML.
        /// </summary>
        public const string LocalName = "explosion2";

        protected override XName XName => LocalName;

        /// <summary>
        /// AddToPath in ExplosionShapeRenderer passes the normalized bounds here.
        /// </summary>
        public override PointF[] GetPoints(RectangleF r)
        {
            float x = r.Width;
            float y = r.Height;
            // Every fraction is between 0 and 1, so the vertices stay inside r and stretch with
            // it. Example: r at (0, 0) sized 200 by 100 puts the first vertex at (40, 16) and the
            // fifth at (0, 59). Entries are joined in list order, with the last closed back to the
            // first, so their order shapes the outline.
            return new[]
            {
                new PointF(r.Left + x * 0.2f, r.Top + y * 0.16f),
                new PointF(r.Left + x * 0.24f, r.Top  +  y * 0.35f),
                new PointF(r.Left + x * 0.05f, r.Top + y * 0.37f),
                new PointF(r.Left + x * 0.17f, r.Top+y * 0.52f),
                new PointF(r.Left + x * 0f, r.Top + y * 0.59f),
                new PointF(r.Left + x * 0.15f, r.Top + y * 0.70f),
                new PointF(r.Left + x * 0.05f, r.Top + y * 0.81f),
                new PointF(r.Left + x * 0.22f, r.Top + y * 0.82f),
                new PointF(r.Left + x * 0.22f, r.Top + y * 0.97f),
                new PointF(r.Left + x * 0.34f, r.Top + y * 0.82f),
                new PointF(r.Left + x * 0.39f, r.Top + y * 0.89f),
                new PointF(r.Left + x * 0.44f, r.Top + y * 0.78f),
                new PointF(r.Left + x * 0.52f, r.Top + y * 0.85f),
                new PointF(r.Left + x * 0.55f, r.Top + y * 0.72f),
                new PointF(r.Left + x * 0.67f, r.Top + y * 0.78f),
                new PointF(r.Left + x * 0.66f, r.Top + y * 0.64f),
                new PointF(r.Left + x * 0.85f, r.Top + y * 0.70f),
                new PointF(r.Left + x * 0.74f, r.Top + y * 0.56f),
                new PointF(r.Left + x * 0.82f, r.Top + y * 0.51f),
                new PointF(r.Left + x * 0.77f, r.Top + y * 0.42f),
                new PointF(r.Left + x * 0.97f, r.Top + y * 0.3f),
                new PointF(r.Left + x * 0.73f, r.Top + y * 0.29f),
                new PointF(r.Left + x * 0.81f, r.Top + y * 0.15f),
                new PointF(r.Left + x * 0.65f, r.Top + y * 0.26f),
                new PointF(r.Left + x * 0.66f, r.Top + y * 0.01f),
                new PointF(r.Left + x * 0.52f, r.Top + y * 0.19f),
                new PointF(r.Left + x * 0.44f, r.Top + y * 0.09f),
                new PointF(r.Left + x * 0.39f, r.Top + y * 0.29f),
            };
        }

        public Explosion2ShapeRenderer(IShape shape)
            : base(shape)
        {
        }

        public Explosion2ShapeRenderer(Explosion2ShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Explosion2ShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private Explosion2ShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
