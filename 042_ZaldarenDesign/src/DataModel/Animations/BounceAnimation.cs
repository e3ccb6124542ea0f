/*
 * Bounce entrance animation with no settings beyond those of the shared base.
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
    public sealed class BounceAnimation : Animation<BounceAnimationModel>
    {
        /// <summary>
        /// Reports Bounce as both its editor kind and its runtime animation type.
        /// </summary>
        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Bounce;

        public override AnimationType AnimationType => AnimationType.Bounce;

        /// <summary>
        /// The constructors match the factory's enum, model and XML paths, plus ISerializable
        /// deserialization.
        /// </summary>
        public BounceAnimation() { }

        public BounceAnimation(BounceAnimationModel model) : base(model) { }

        public BounceAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

        public BounceAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
