#region Imports

using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Globalization;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

#endregion

namespace Zaldaren.Design.DataModel.Animations
{
    /// <summary>
    /// Spin
    /// </summary>
    [Serializable]
    internal sealed class SpinAnimation : SpinAnimation
        < SpinAnimationModel >
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        public SpinAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public SpinAnimation(SpinAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public SpinAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public SpinAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }

    /// <summary>
    /// Spin
    /// </summary>
    [Serializable]
    internal abstract class SpinAnimation<TModel> : DirectionAnimation
        < TModel >, IShapeSpinAnimation
        where TModel : SpinAnimationModel, new()
    {
        #region Properties

        /// <summary>
        /// The amount is kept unsigned here, and the sign comes from SpinDirection when Degrees is
        /// read.
        /// </summary>
        public SpinAmount SpinAmount
        {
            get { return this.Model.SpinAmount; }
            // Changes go through RegisterUndo so that undo can revert them.
            set { this.RegisterUndo(() => this.Model.SpinAmount, value); }
        }

        public SpinDirection SpinDirection
        {
            get { return this.Model.SpinDirection; }
            set { this.RegisterUndo(() => this.Model.SpinDirection, value); }
        }

        #endregion

        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Spin; }
        }

        public override AnimationType AnimationType
        {
            get
            {
                return AnimationType.Spin;
            }
        }

        #endregion

        /// <summary>
        /// Plain spin does not grow; SpinAndGrowAnimation overrides this to return true.
        /// </summary>
        public virtual bool Grow { get { return false; } }

        #region ISpinAnimation members

        /// <summary>
        /// Clockwise turns give positive degrees and any other direction gives negative ones; for
        /// example, an amount of 90 counter-clockwise becomes -90.
        /// </summary>
        int ISpinAnimation.Degrees
        {
            get
            {
                if (this.SpinDirection == SpinDirection.Clockwise)
                    return (int) this.SpinAmount;
                return 0 - (int) this.SpinAmount;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        protected SpinAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        protected SpinAnimation(TModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        protected SpinAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// These legacy keys must match the field names found in older saved files.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SpinAmount = "spinAmount";
            public const string SpinDirection = "spinDirection";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected SpinAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context )
        {
        }

        /// <summary>
        /// Called by the SetObjectData method when legacy deserialization is required.
        /// </summary>
        /// <param name="entry">The serialization entry.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="context">The streaming context.</param>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
        {
            object o;
            // Only one entry is handled per call, and the first key that matches returns true.
            if ((o = Serialization.GetValue(entry, SerializationConstants.SpinAmount)) != null)
            {
                this.Model.SpinAmount.Value = (SpinAmount)o;
                return true;
            }

            if ((o = Serialization.GetValue(entry, SerializationConstants.SpinDirection)) != null)
            {
                this.Model.SpinDirection.Value = (SpinDirection)o;
                return true;
            }

            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion
    }
}
