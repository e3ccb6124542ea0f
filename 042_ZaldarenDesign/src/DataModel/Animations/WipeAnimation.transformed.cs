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
    /// Wipe
    /// </summary>
    [Serializable]
    internal sealed class WipeAnimation : MaskAnimation
        < WipeAnimationModel >, IShapeWipeAnimation
    {
        #region Implementation

        /// <summary>
        /// Changes go through RegisterUndo so that undo can revert them.
        /// </summary>
        public WipeDirection WipeDirection
        {
            get { return this.Model.WipeDirection; }
            set { this.RegisterUndo(() => this.Model.WipeDirection, value); }
        }

        #endregion

        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Wipe; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Wipe; }
        }

        #endregion

        #region IDirectionAnimation members

        /// <summary>
        /// The interface direction comes from WipeDirection, which relies on WipeDirection
        /// converting to Direction.
        /// </summary>
        Direction IDirectionAnimation.Direction { get { return this.WipeDirection; } }

        #endregion

        #region IMaskAnimation

        public override MaskType MaskType
        {
            // The mask type is fixed for this effect; the direction of the wipe is held
            // separately.
            get { return MaskType.Wipe; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WipeAnimation"/> class.
        /// </summary>
        public WipeAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WipeAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public WipeAnimation(WipeAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WipeAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public WipeAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private static class SerializationConstants
        {
            /// <summary>
            /// This key must match the field name found in older saved files.
            /// </summary>
            public const string WipeDirection = "wipeDirection";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WipeAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal WipeAnimation(SerializationInfo info, StreamingContext context)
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
            var value = Serialization.GetValue(entry, SerializationConstants.WipeDirection);
            if (value != null)
            {
                // The cast assumes the stored object is a WipeDirection and throws if it is not.
                this.Model.WipeDirection.Value = (WipeDirection)value;
                return true;
            }
            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion
    }
}
