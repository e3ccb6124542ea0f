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
    /// Shape mask
    /// </summary>
    [Serializable]
    internal sealed class ShapeMaskAnimation : MaskAnimation
        < ShapeMaskAnimationModel >, IShapeMaskAnimation
    {
        #region Public Overrides

        /// <summary>
        /// Every mask variant reports the same shape animation; the specific mask is told apart
        /// only through AnimationType and MaskType.
        /// </summary>
        public override ShapeAnimation ShapeAnimation
        {
            get
            {
                return ShapeAnimation.Shape;
            }
        }

        public override AnimationType AnimationType
        {
            get
            {
                // Crisscross maps to MaskStar rather than a crisscross value, so the saved mask
                // and the reported animation type use different names.
                switch (Mask)
                {
                    case ShapeMask.Crisscross: return AnimationType.MaskStar;
                    case ShapeMask.Diamond: return AnimationType.MaskDiamond;
                    case ShapeMask.Circle: return AnimationType.MaskCircle;
                    case ShapeMask.Checkerboard: return AnimationType.MaskCheckerboard;
                }

                // Any ShapeMask value not listed above makes this getter throw, so adding a mask
                // value requires adding a case here.
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Properties - IMaskAnimation

        public ShapeMaskDirection MaskDirection
        {
            get { return this.Model.MaskDirection; }
            // Going through RegisterUndo records the change so undo can restore the previous
            // direction.
            set { this.RegisterUndo(() => this.Model.MaskDirection, value); }
        }

        public ShapeMask Mask
        {
            get { return this.Model.Mask; }
            set { this.RegisterUndo(() => this.Model.Mask, value); }
        }

        #endregion

        #region IDirectionAnimation members

        /// <summary>
        /// The interface direction is taken from MaskDirection, which relies on ShapeMaskDirection
        /// converting to Direction.
        /// </summary>
        Direction IDirectionAnimation.Direction { get { return this.MaskDirection; } }

        #endregion

        #region IMaskAnimation

        public override MaskType MaskType
        {
            // The shape mask value itself serves as the mask type, so this relies on ShapeMask
            // converting to MaskType.
            get { return this.Mask; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
        /// </summary>
        public ShapeMaskAnimation(bool exit)
        {
            // An exit effect starts with its mask moving out and an entrance effect with it moving
            // in; the value is written to the model directly, so no undo step is recorded.
            this.Model.MaskDirection.Value = (exit ? ShapeMaskDirection.Out : ShapeMaskDirection.In);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public ShapeMaskAnimation(ShapeMaskAnimationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
        /// </summary>
        /// <param name="xelement">The xml element.</param>
        /// <param name="context">The context.</param>
        public ShapeMaskAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// These keys name fields in older saved files and must keep their exact spelling for those
        /// files to load.
        /// </summary>
        private static class SerializationConstants
        {
            public const string MaskDirection = "maskDirection";
            public const string Mask = "mask";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        internal ShapeMaskAnimation(SerializationInfo info, StreamingContext context)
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
            object o;
            // Each call handles one entry; the first key that matches consumes it and returns
            // true, and any other entry is passed on to the base class.
            if ((o = Serialization.GetValue(entry, SerializationConstants.MaskDirection)) != null)
            {
                // The cast assumes the stored object is a ShapeMaskDirection and throws if it
                // holds another type.
                this.Model.MaskDirection.Value = (ShapeMaskDirection) o;
                return true;
            }

            if ((o = Serialization.GetValue(entry, SerializationConstants.Mask)) != null)
            {
                this.Model.Mask.Value = (ShapeMask)o;
                return true;
            }

            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion
    }
}
