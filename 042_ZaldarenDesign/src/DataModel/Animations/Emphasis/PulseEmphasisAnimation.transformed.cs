/*
 * Concrete pulse emphasis animation: its EmphasisType is always Pulse, and everything else comes
 * from the generic emphasis base over a PulseEmphasisAnimationModel.
 */
#region Imports

using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.History;
using Zaldaren.Design.Animations;
using Zaldaren.Globalization;
#endregion

namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Pulse Emphasis Animation
    /// </summary>
    [Serializable]
    internal sealed class PulseEmphasisAnimation : EmphasisAnimation
        <PulseEmphasisAnimationModel>
    {
        #region Properties

        public override ShapeEmphasisAnimation EmphasisType
        {
            // A fixed value that does not depend on the model.
            get { return ShapeEmphasisAnimation.Pulse; }
        }

        #endregion

        public PulseEmphasisAnimation()
            : base(new PulseEmphasisAnimationModel())
        {
            // Only this constructor calls Initialize, since it starts from a new model; this class
            // does not override it, so the base no-op runs.
            this.Initialize();
        }

        /// <summary>
        /// Wraps an existing model as given, without calling Initialize.
        /// </summary>
        public PulseEmphasisAnimation(PulseEmphasisAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PulseEmphasisAnimation"  />  class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private PulseEmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
