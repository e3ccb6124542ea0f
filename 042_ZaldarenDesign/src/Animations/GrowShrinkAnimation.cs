/*
 * Grow-and-shrink animation built on DirectionAnimation that reports its kind, its type, the XML
 * name "growShrink" and two fixed scale values.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
namespace Zaldaren.Design.Animations
{
    [Serializable]
    public sealed class GrowShrinkAnimation : DirectionAnimation, IGrowShrinkAnimation
    {
        /// <summary>
        /// Must stay a constant so that AnimationFactory can switch on it when reading XML.
        /// </summary>
        public const string LocalName = "growShrink";

        public override XName XName
        {
            get { return LocalName; }
        }

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.GrowShrink; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.GrowShrink; }
        }

        public GrowShrinkAnimation()
        {
        }

        public GrowShrinkAnimation( GrowShrinkAnimation other, CopyOptions copyOptions )
            : base( other, copyOptions )
        {
        }

        public GrowShrinkAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        internal GrowShrinkAnimation( SerializationInfo info,  StreamingContext context ) : base( info, context ) { }

        /// <summary>
        /// ScaleX and ScaleY are computed properties that always return 10 and cannot be set.
        /// Nothing in this class stores or copies them.
        /// </summary>
        public int ScaleX => 10;
        public int ScaleY => 10;
    }
}
