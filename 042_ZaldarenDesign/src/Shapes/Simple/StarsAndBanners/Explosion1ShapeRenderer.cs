/*
 * Outline for the first explosion variant: a fixed list of 24 vertices, each placed as a fraction
 * of the rectangle's width and height. ExplosionShapeRenderer closes that list into one polygon,
 * so this class adds only the list and its XML name.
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
    public sealed class Explosion1ShapeRenderer : ExplosionShapeRenderer
    {
        /// <summary>
        /// Local name in XML.
        /// </summary>
        public const string LocalName = "explosion1";

        protected override XName XName => LocalName;

        /// <summary>
        /// AddToPath in ExplosionShapeRenderer passes the normalized bounds here.
        /// </summary>
        public override PointF[] GetPoints(RectangleF r)
        {
            float x = r.Width;
            float y = r.Height;
            // Every fraction lies between 0 and 1, so all vertices fall inside r and the outline
            // scales with it. Example: r at (10, 20) sized 100 by 50 puts the first vertex at (11,
            // 25) and the third at (10, 39.5). Vertices are joined in list order and the last back
            // to the first, so reordering entries changes the outline.
            return new[]
            {
                new PointF(r.Left + x * 0.01f, r.Top + y * 0.1f),
                new PointF(r.Left + x * 0.2f, r.Top  +  y * 0.34f),
                new PointF(r.Left + x * 0f, r.Top + y * 0.39f),
                new PointF(r.Left + x * 0.16f, r.Top +y * 0.53f),
                new PointF(r.Left + x * 0f, r.Top + y * 0.66f),
                new PointF(r.Left + x * 0.25f, r.Top + y * 0.63f),
                new PointF(r.Left + x * 0.21f, r.Top + y * 0.8f),
                new PointF(r.Left + x * 0.34f, r.Top + y * 0.71f),
                new PointF(r.Left + x * 0.38f, r.Top + y * 0.97f),
                new PointF(r.Left + x * 0.47f, r.Top + y * 0.68f),
                new PointF(r.Left + x * 0.6f, r.Top + y * 0.89f),
                new PointF(r.Left + x * 0.63f, r.Top + y * 0.65f),
                new PointF(r.Left + x * 0.82f, r.Top + y * 0.81f),
                new PointF(r.Left + x * 0.76f, r.Top + y * 0.58f),
                new PointF(r.Left + x * 0.96f, r.Top + y * 0.59f),
                new PointF(r.Left + x * 0.8f, r.Top + y * 0.47f),
                new PointF(r.Left + x * 0.94f, r.Top + y * 0.37f),
                new PointF(r.Left + x * 0.75f, r.Top + y * 0.33f),
                new PointF(r.Left + x * 0.83f, r.Top + y * 0.2f),
                new PointF(r.Left + x * 0.64f, r.Top + y * 0.24f),
                new PointF(r.Left + x * 0.65f, r.Top + y * 0.01f),
                new PointF(r.Left + x * 0.49f, r.Top + y * 0.26f),
                new PointF(r.Left + x * 0.38f, r.Top + y * 0.11f),
                new PointF(r.Left + x * 0.33f, r.Top + y * 0.29f),
            };
        }

        public Explosion1ShapeRenderer(IShape shape)
            : base(shape)
        {
        }

        public Explosion1ShapeRenderer(Explosion1ShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Explosion1ShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private Explosion1ShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
