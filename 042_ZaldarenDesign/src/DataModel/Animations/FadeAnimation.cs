/*
 * Fade animation that takes its direction from DirectionAnimation and reports Fade as both its
 * editor kind and its runtime type.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Animations
{
    [System.Serializable]
    internal sealed class FadeAnimation : DirectionAnimation<FadeAnimationModel>, IShapeFadeAnimation
    {

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Fade;

        public override AnimationType AnimationType => AnimationType.Fade;

        /// <summary>
        /// Uses the parameterless base constructor, so the direction stays at the model's default.
        /// </summary>
        public FadeAnimation() { }

        public FadeAnimation(FadeAnimationModel model) : base(model) { }

        public FadeAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

        public FadeAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
