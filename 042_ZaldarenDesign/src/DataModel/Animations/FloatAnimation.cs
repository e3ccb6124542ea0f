/*
 * Float animation with its own FloatDirection in place of the shared Direction property. Its
 * runtime type becomes AnimationType.None when the direction is None. It also acts as an
 * IDirectionAnimation by converting FloatDirection to Direction. Legacy data restores the
 * direction from the "floatDirection" entry.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Animations
{
    [System.Serializable]
    internal sealed class FloatAnimation : Animation<FloatAnimationModel>, IShapeFloatAnimation, IDirectionAnimation
    {
        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Float;

        public override AnimationType AnimationType
        {
            get
            {
                // Example: FloatDirection.None gives AnimationType.None while ShapeAnimation still
                // reports Float, so the editor kind and the runtime type can differ.
                if (FloatDirection == FloatDirection.None)
                {
                    return AnimationType.None;
                }
                return AnimationType.Float;
            }
        }

        public FloatDirection FloatDirection
        {
            get => (FloatDirection)Model.FloatDirection;
            set => this.RegisterUndo(() => Model.FloatDirection, value);
        }

        /// <summary>
        /// Converts by underlying numeric value, not by name, so the two enums' values must line
        /// up.
        /// </summary>
        Direction IDirectionAnimation.Direction => (Direction)FloatDirection;
        
        public FloatAnimation(bool exit)
        {
        }

        public FloatAnimation(FloatAnimationModel model) : base(model) { }

        public FloatAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

        internal FloatAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
        {
            object v = Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.FloatDirection);
            if (v != null)
            {
                // Sets the model value directly and skips undo, as the other legacy reads do.
                Model.FloatDirection.Value = (FloatDirection)v;
                return true;
            }
            return base.LegacySetObjectData(entry, converter, context);
        }

        private static class SerializationConstants
        {
            public const string FloatDirection = "floatDirection";
        }
    }
}
