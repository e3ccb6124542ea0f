/*
 * Fly animation whose Direction defaults to Down, with easing that depends on the exit flag when
 * it is built through the bool constructor.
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
    public sealed class FlyAnimation : DirectionAnimation, IShapeFlyAnimation
    {
        public const string LocalName = "fly";

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Fly;

        public override AnimationType AnimationType => AnimationType.Fly;

        public FlyAnimation()
        {
            // A plain new FlyAnimation starts from Down, not from the None set by the base.
            Direction = Direction.Down;
        }

        /// <summary>
        /// Used by AnimationFactory for the Fly kind. It chains to the parameterless constructor to
        /// get Down, then sets circular easing: In for exit, Out for entrance.
        /// </summary>
        public FlyAnimation(bool exit)
            : this()
        {
            EasingType = EasingType.Circular;
            EasingDirection = exit
                ? EasingDirection.In
                : EasingDirection.Out;
        }

        /// <summary>
        /// Direction is copied over by the DirectionAnimation copy constructor.
        /// </summary>
        public FlyAnimation(FlyAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        internal FlyAnimation( SerializationInfo info, StreamingContext context ) : base( info, context ) { }

        public FlyAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }
    }
}
