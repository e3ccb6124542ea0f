#region Imports

using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

#endregion

namespace Zaldaren.Design.DataModel.Animations
{
    /// <summary>
    /// Wheel
    /// </summary>
    [Serializable]
    internal sealed class WheelAnimation : DirectionAnimation
        < WheelAnimationModel >, IShapeWheelAnimation
    {
        #region Properties

        /// <summary>
        /// Changes go through RegisterUndo so that undo can revert them.
        /// </summary>
        public SpokeCount SpokeCount
        {
            get { return this.Model.SpokeCount; }
            set { this.RegisterUndo(() => this.Model.SpokeCount, value); }
        }

        #endregion

        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Wheel; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Wheel; }
        }

        #endregion

        #region IWheelAnimation members

        int IWheelAnimation.SpokeCount
        {
            // The interface receives the enum's underlying number, so the SpokeCount enum values
            // must equal the actual number of spokes.
            get { return (int) this.SpokeCount; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WheelAnimation"/> class.
        /// </summary>
        public WheelAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WheelAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public WheelAnimation(WheelAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WheelAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public WheelAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// This key must match the field name found in older saved files.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SpokeCount = "spokeCount";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WheelAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal WheelAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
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
            // If the entry does not match this key, it falls through to the base class so that
            // inherited fields still load.
            var value = Serialization.GetValue(entry, SerializationConstants.SpokeCount);
            if (value != null)
            {
                // The cast assumes the stored object is a SpokeCount and throws if it is not.
                this.Model.SpokeCount.Value = (SpokeCount)value;
                return true;
            }
            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion
    }
}
