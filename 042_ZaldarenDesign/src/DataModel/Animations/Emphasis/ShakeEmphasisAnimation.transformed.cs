using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Design.Animations;

namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Shake Emphasis Animation
    /// </summary>
    [Serializable]
    internal sealed class ShakeEmphasisAnimation : EmphasisAnimation
       <ShakeEmphasisAnimationModel>
    {
        #region Properties

        public override ShapeEmphasisAnimation EmphasisType
        {
            get { return ShapeEmphasisAnimation.Shake; }
        }

        #endregion

        public ShakeEmphasisAnimation()
            : base(new ShakeEmphasisAnimationModel())
        {
            // Only a freshly built model is initialized; a passed-in model keeps its values as
            // they are.
            this.Initialize();
        }

        public ShakeEmphasisAnimation(ShakeEmphasisAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShakeEmphasisAnimation"  />  class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private ShakeEmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
