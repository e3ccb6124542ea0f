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
    /// Split
    /// </summary>
    [Serializable]
    internal sealed class SplitAnimation : MaskAnimation
        < SplitAnimationModel >, IShapeSplitAnimation
    {
        #region Properties

        /// <summary>
        /// Changes go through RegisterUndo so that undo can revert them.
        /// </summary>
        public SplitDirection SplitDirection
        {
            get { return this.Model.SplitDirection; }
            set { this.RegisterUndo(() => this.Model.SplitDirection, value); }
        }

        #endregion

        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Split; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Split; }
        }

        #endregion

        #region IDirectionAnimation members

        /// <summary>
        /// The interface direction comes from SplitDirection, which relies on SplitDirection
        /// converting to Direction.
        /// </summary>
        Direction IDirectionAnimation.Direction { get { return this.SplitDirection; } }

        #endregion

        #region IMaskAnimation

        public override MaskType MaskType
        {
            // The mask type is fixed for this effect; split shape is expressed only through
            // SplitDirection.
            get { return MaskType.Split; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitAnimation"/> class.
        /// </summary>
        public SplitAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public SplitAnimation(SplitAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public SplitAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// This key must match the field name found in older saved files.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SplitDirection = "splitDirection";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal SplitAnimation(SerializationInfo info, StreamingContext context)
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
            // If the entry does not match this key, it falls through to the base class so that the
            // inherited fields still load.
            var value = Serialization.GetValue(entry, SerializationConstants.SplitDirection);
            if (value != null)
            {
                // The cast assumes the stored object is a SplitDirection and throws if it is not.
                this.Model.SplitDirection.Value = (SplitDirection)value;
                return true;
            }
            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion
    }
}
