/*
 * Concrete explosion shape whose XML name "explosion2" matches Explosion2ShapeRenderer's LocalName
 * and whose renderer type is Explosion2; it differs from ExplosionShape only in its icon, its
 * renderer type and a numbered default name.
 */
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    [Serializable]
    public sealed class Explosion2Shape : ExplosionShape
    {
        /// <summary>
        /// XML
        /// </summary>
        public const string LocalName = "explosion2";

        protected override XName XName => LocalName;

        protected override StockImages TimeLayerIconType => StockImages.Explosion2Shape;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Explosion2;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // DefaultTypeName is virtual, so the name set here is the numbered one below.
            name = DefaultTypeName;
        }

        /// <summary>
        /// Puts 2 into the ExplosionX resource's format placeholder.
        /// </summary>
        protected override string DefaultTypeName => string.Format(Properties.Resources.ExplosionX, 2);

        public Explosion2Shape()
        {
        }


        public Explosion2Shape(Explosion2Shape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Explosion2Shape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private Explosion2Shape(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
