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
    /// Zoom
    /// </summary>
    [Serializable]
    internal sealed class ZoomAnimation : Animation
        < ZoomAnimationModel >, IShapeZoomAnimation
    {
        #region Properties

        /// <summary>
        /// Changes go through RegisterUndo so that undo can revert them.
        /// </summary>
        public VanishingPoint VanishingPoint
        {
            get { return this.Model.VanishingPoint; }
            set { this.RegisterUndo(() => this.Model.VanishingPoint, value); }
        }

        #endregion

        #region Public Overrides

        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.Zoom; }
        }

        public override AnimationType AnimationType
        {
            get { return AnimationType.Zoom; }
        }

        #endregion

        #region IDirectionAnimation members

        /// <summary>
        /// The vanishing point acts as the zoom's direction, which relies on VanishingPoint
        /// converting to Direction.
        /// </summary>
        Direction IDirectionAnimation.Direction { get { return this.VanishingPoint; } }

        #endregion

        #region IZoomAnimation members

        bool IZoomAnimation.Fade
        {
            // Zoom always fades, and this value is not stored in the model.
            get { return true; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
        /// </summary>
        public ZoomAnimation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public ZoomAnimation(ZoomAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public ZoomAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal ZoomAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        private static class SerializationConstants
        {
            /// <summary>
            /// This key must match the field name found in older saved files.
            /// </summary>
            public const string VanishingPoint = "vanishingPoint";
        }

        /// <summary>
        /// Called by the SetObjectData method when legacy deserialization is required.
        /// </summary>
        /// <param name="entry">The serialization entry.</param>
        /// <param name="c">The converter.</param>
        /// <param name="context">The streaming context.</param>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // If the entry does not match this key, it falls through to the base class so that
            // inherited fields still load.
            var value = Serialization.GetValue(entry, SerializationConstants.VanishingPoint);
            if (value != null)
            {
                // The cast assumes the stored object is a VanishingPoint and throws if it is not.
                this.Model.VanishingPoint.Value = (VanishingPoint)value;
                return true;
            }
            return base.LegacySetObjectData(entry, c, context);
        }

        #endregion
    }
}
