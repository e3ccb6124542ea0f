/*
 * Concrete explosion shape whose XML name "explosion1" matches Explosion1ShapeRenderer's LocalName
 * and whose renderer type is Explosion1. It differs from ExplosionShape only in its icon, its
 * renderer type and a numbered default name.
 */
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    /// <summary>
    /// Shape to draw explosion.
    /// </summary>
    [Serializable]
    public sealed class Explosion1Shape : ExplosionShape
    {
        /// <summary>
        /// Local name in XML.
        /// </summary>
        public const string LocalName = "explosion1";

        protected override XName XName => LocalName;

        protected override StockImages TimeLayerIconType => StockImages.Explosion1Shape;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Explosion1;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // Runs after base initialization. DefaultTypeName is virtual, so the name set here is
            // the numbered one below.
            name = DefaultTypeName;
        }

        /// <summary>
        /// Puts 1 into the ExplosionX resource's format placeholder.
        /// </summary>
        protected override string DefaultTypeName => string.Format(Properties.Resources.ExplosionX, 1);

        public Explosion1Shape()
        {
        }


        public Explosion1Shape(Explosion1Shape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Explosion1Shape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private Explosion1Shape(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
