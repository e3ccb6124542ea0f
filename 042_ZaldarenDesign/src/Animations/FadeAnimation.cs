/*
 * Fade animation whose only setting is the Direction inherited from DirectionAnimation. The
 * parameterless constructor leaves it at None, and the base class reads, writes and copies it.
 */
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    public sealed class FadeAnimation : DirectionAnimation, IShapeFadeAnimation
    {
        public const string LocalName = "fade";

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Fade;

        public override AnimationType AnimationType => AnimationType.Fade;

        public FadeAnimation()
        {
        }

        public FadeAnimation(FadeAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public FadeAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Binary-serialization constructor. The "direction" entry is handled by
        /// DirectionAnimation's SetObjectData.
        /// </summary>
        internal FadeAnimation( System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context ) : base( info, context ) { }
    }
}
