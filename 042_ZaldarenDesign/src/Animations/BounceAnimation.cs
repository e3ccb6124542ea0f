/*
 * Bounce animation with no settings of its own: it only reports its kind, type and XML name, and
 * passes copying, XML reading and binary serialization straight to the Animation base.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Model.Animations;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    public sealed class BounceAnimation : Animation
    {
        /// <summary>
        /// Must stay a constant, because AnimationFactory switches on it to rebuild bounces from
        /// XML.
        /// </summary>
        public const string LocalName = "bounce";

        public override XName XName
        {
            get { return LocalName; }
        }

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Bounce; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Bounce; }
        }

        public BounceAnimation()
        {
        }

        public BounceAnimation( BounceAnimation other, CopyOptions copyOptions )
            : base( other, copyOptions )
        {
        }

        public BounceAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public BounceAnimation( System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context ) : base( info, context ) { }
    }
}
