/*
 * Grow/shrink animation with a direction and fixed scale values exposed through
 * IGrowShrinkAnimation.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Animations
{
    [System.Serializable]
    internal sealed class GrowShrinkAnimation : DirectionAnimation<GrowShrinkAnimationModel>, IGrowShrinkAnimation
    {
        /// <summary>
        /// Both scales are constants that do not read the model, so changing them here changes
        /// every grow/shrink animation.
        /// </summary>
        public int ScaleX => 10;
        public int ScaleY => 10;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.GrowShrink;

        public override AnimationType AnimationType => AnimationType.GrowShrink;

        public GrowShrinkAnimation() { }
        public GrowShrinkAnimation(GrowShrinkAnimationModel model) : base(model) { }
        public GrowShrinkAnimation(XElement xelement, IXContext context) : base(xelement, context) { }
        /// <summary>
        /// Internal, unlike the other constructors, so only code in this assembly can call it
        /// directly.
        /// </summary>
        internal GrowShrinkAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
