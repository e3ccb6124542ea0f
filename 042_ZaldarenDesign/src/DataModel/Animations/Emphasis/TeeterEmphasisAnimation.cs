using System;
using System.Runtime.Serialization;
using Zaldaren.Design.Animations;
using Zaldaren.DataModel.Animations.Emphasis;

namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Teeter emphasis animation whose direction is kept in AdditionalProperties as an int under
    /// "teeterDirection".
    /// </summary>
    [Serializable]
    sealed class TeeterEmphasisAnimation : EmphasisAnimation<global::Zaldaren.DataModel.Animations.Emphasis.TeeterEmphasisAnimationModel>, IShapeTeeterAnimation
    {
        public const string TeeterDirectionProp = "teeterDirection";

        private const TeeterDirection DefaultTeeterDirection = TeeterDirection.Down;

        public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Teeter;

        public TeeterDirection TeeterDirection
        {
            get
            {
                // Models loaded without the key read as Down and are not changed by reading.
                if (!AdditionalProperties.Contains(TeeterDirectionProp))
                {
                    return DefaultTeeterDirection;
                }

                return (TeeterDirection)AdditionalProperties[TeeterDirectionProp];
            }
            set
            {
                // Setting the current value does nothing and does not mark the model dirty.
                if (TeeterDirection == value) { return; }

                AdditionalProperties[TeeterDirectionProp] = (int)value;
                MakeDirty();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeeterEmphasisAnimation"/> class.
        /// </summary>
        public TeeterEmphasisAnimation()
            : base(new global::Zaldaren.DataModel.Animations.Emphasis.TeeterEmphasisAnimationModel())
        {
            // Only brand-new animations get the default written; the model and deserialization
            // constructors keep what is stored.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeeterEmphasisAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public TeeterEmphasisAnimation(global::Zaldaren.DataModel.Animations.Emphasis.TeeterEmphasisAnimationModel model)
            : base(model)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeeterEmphasisAnimation"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private TeeterEmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #region Overrides

        /// <summary>
        /// Initialize when creating a new instance (and not being created from existing model)
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Writes Down explicitly, so new animations always store the key.
            AdditionalProperties[TeeterDirectionProp] = (int)DefaultTeeterDirection;
        }

        #endregion
    }
}
