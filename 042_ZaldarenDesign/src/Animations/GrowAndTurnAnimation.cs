/*
 * Grow-and-turn animation that adds nothing to DirectionAnimation beyond its kind, its type and
 * the XML name "growTurn".
 */
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    public sealed class GrowAndTurnAnimation : DirectionAnimation
    {
        public const string LocalName = "growTurn";

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.GrowAndTurn;

        public override AnimationType AnimationType => AnimationType.GrowAndTurn;

        /// <summary>
        /// Used by AnimationFactory for the GrowAndTurn kind. Direction stays None unless it is set
        /// afterwards, as CreateAnimationWithDirection does.
        /// </summary>
        public GrowAndTurnAnimation()
        {
        }

        public GrowAndTurnAnimation(GrowAndTurnAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public GrowAndTurnAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        internal GrowAndTurnAnimation( SerializationInfo info, StreamingContext context ) : base( info, context ) { }
    }
}
