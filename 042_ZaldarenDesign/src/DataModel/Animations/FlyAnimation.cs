/*
 * Fly animation that starts from the left. When built with the exit flag, it uses cubic easing
 * whose direction depends on whether it is an entrance or an exit.
 */
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Animations
{
    [System.Serializable]
    internal sealed class FlyAnimation : DirectionAnimation<FlyAnimationModel>, IShapeFlyAnimation, IFlyAnimation
    {
        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Fly;
        public override AnimationType AnimationType => AnimationType.Fly;

        TimeSpan IFlyAnimation.SmoothStartTime => throw new NotImplementedException();

        TimeSpan IFlyAnimation.SmoothEndTime => throw new NotImplementedException();

        TimeSpan IFlyAnimation.BounceEndTime => throw new NotImplementedException();

        /// <summary>
        /// Each new fly starts from Direction.FromLeft. The model, XML and serialization
        /// constructors take the direction from their source instead.
        /// </summary>
        public FlyAnimation(): base(Direction.FromLeft) { }

        public FlyAnimation(bool exit): this()
        {
            // Runs after this(), so FromLeft is already set; both values go through the
            // undo-registering setters. Example: exit true gives EasingDirection.Out, false gives
            // In.
            EasingType = EasingType.CubicEase;
            EasingDirection = exit ? EasingDirection.Out : EasingDirection.In;
        }
        public FlyAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public FlyAnimation(XElement xelement, IXContext context) : base(xelement, context) { }
        public FlyAnimation(FlyAnimationModel model) : base(model) { }
    }
}
