using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.DataModel.Animations;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Animations
{
    /// <summary>
    /// Spin and grow
    /// </summary>
    [Serializable]
    internal sealed class SpinAndGrowAnimation : SpinAnimation
        < SpinAndGrowAnimationModel >
    {
        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get
            {
                // This overrides the Spin value from the base class so that spin-and-grow is
                // reported as its own shape animation.
                return ShapeAnimation.SpinAndGrow;
            }
        }

        public override AnimationType AnimationType
        {
            get
            {
                return AnimationType.SpinAndGrow;
            }
        }

        #endregion

        /// <summary>
        /// The only difference from a plain spin is that Grow is true; amount and direction come
        /// from the shared base.
        /// </summary>
        public override bool Grow
        {
            get { return true; }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAndGrowAnimation"/> class.
        /// </summary>
        public SpinAndGrowAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAndGrowAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public SpinAndGrowAnimation(SpinAndGrowAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAndGrowAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public SpinAndGrowAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAndGrowAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal SpinAndGrowAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
