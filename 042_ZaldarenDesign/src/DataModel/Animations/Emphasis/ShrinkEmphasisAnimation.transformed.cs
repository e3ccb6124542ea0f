using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Design.Animations;
namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Shrink Emphasis Animation
    /// </summary>
    [Serializable]
    internal sealed class ShrinkEmphasisAnimation : EmphasisAnimation
       <ShrinkEmphasisAnimationModel>
    {
        #region Properties

        public override ShapeEmphasisAnimation EmphasisType
        {
            get { return ShapeEmphasisAnimation.Shrink; }
        }

        #endregion

        public ShrinkEmphasisAnimation()
            : base(new ShrinkEmphasisAnimationModel())
        {
            // Only a freshly built model is initialized; a passed-in model keeps its values as
            // they are.
            this.Initialize();
        }

        public ShrinkEmphasisAnimation(ShrinkEmphasisAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShrinkEmphasisAnimation"  />  class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private ShrinkEmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
