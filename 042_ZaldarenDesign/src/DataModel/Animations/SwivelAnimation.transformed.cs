using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Animations
{
    /// <summary>
    /// Swivel
    /// </summary>
    [Serializable]
    internal sealed class SwivelAnimation : DirectionAnimation
        < SwivelAnimationModel >, ISwivelAnimation
    {
        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Swivel; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Swivel; }
        }

        #endregion

        #region ISwivelAnimation members

        /// <summary>
        /// Swivel always fades and always turns to the left, and these values are not stored in the
        /// model.
        /// </summary>
        bool ISwivelAnimation.Fade
        {
            get { return true; }
        }

        Direction ISwivelAnimation.SwivelDirection
        {
            // This value is fixed, so no direction setting of the model affects the swivel
            // direction.
            get { return Direction.ToLeft; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SwivelAnimation"/> class.
        /// </summary>
        public SwivelAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SwivelAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public SwivelAnimation(SwivelAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SwivelAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public SwivelAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SwivelAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal SwivelAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context )
        {
        }

        #endregion
    }
}
