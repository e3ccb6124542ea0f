#region Imports

using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Design.Animations;
#endregion

namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Grow Emphasis Animation
    /// </summary>
    [Serializable]
    internal sealed class GrowEmphasisAnimation : EmphasisAnimation
        < GrowEmphasisAnimationModel>
    {
        #region Properties

        public override ShapeEmphasisAnimation EmphasisType
        {
            get { return ShapeEmphasisAnimation.Grow; }
        }

        #endregion

        public GrowEmphasisAnimation()
            : base(new GrowEmphasisAnimationModel())
        {
            // Only new instances get the default values; the model and deserialization
            // constructors keep the data they are given.
            this.Initialize();
        }

        public GrowEmphasisAnimation(GrowEmphasisAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrowEmphasisAnimation"  />  class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private GrowEmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
