/*
 * Grow-and-turn animation built on DirectionAnimation. It adds only its fixed ShapeAnimation and
 * AnimationType values and the four standard constructors.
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
    [Serializable] 
    internal sealed class GrowAndTurnAnimation : DirectionAnimation<GrowAndTurnAnimationModel>
    {
        public override ShapeAnimation ShapeAnimation => ShapeAnimation.GrowAndTurn;
        public override AnimationType AnimationType => AnimationType.GrowAndTurn;

        /// <summary>
        /// Passes no initial direction to the base, so the model keeps the direction it starts
        /// with.
        /// </summary>
        public GrowAndTurnAnimation() { }

        public GrowAndTurnAnimation(GrowAndTurnAnimationModel model) : base(model) { }

        public GrowAndTurnAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

        public GrowAndTurnAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
