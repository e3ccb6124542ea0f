/*
 * Abstract base for explosion shapes. It names a new shape from DefaultTypeName on Initialize,
 * gives it a 97 by 97 default size, places it in the star shape group and uses ExplosionShapeLayer
 * as its layer.
 */
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    [Serializable]
    public abstract class ExplosionShape : DrawingShape
    {
        /// <summary>
        /// Declared abstract again so that every concrete explosion must state its own renderer
        /// type, as Explosion1Shape and Explosion2Shape do.
        /// </summary>
        public abstract override ShapeRendererType ShapeRendererType { get; }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // DefaultTypeName is virtual, so variants that override it get their numbered name
            // here.
            name = DefaultTypeName;
        }
        protected override string DefaultTypeName => Properties.Resources.Explosion;

        protected ExplosionShape()
        {
        }

        protected ExplosionShape(ExplosionShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected ExplosionShape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(97, 97);

        public override ShapeGroup ShapeGroup => ShapeGroup.Star;

        protected override Type LayerType => typeof(ExplosionShapeLayer);

        public override string PluralTriggerDescription => Properties.Resources.TheExplosions;

        protected ExplosionShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
