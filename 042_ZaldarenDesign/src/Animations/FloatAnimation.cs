/*
 * Float animation that keeps its own FloatDirection instead of the Direction of
 * DirectionAnimation, and exposes it through IDirectionAnimation by a numeric cast. The exit flag
 * chooses Descend or Ascend at creation, and that choice also decides the reported AnimationType.
 * The direction is stored as the "dir" XML attribute and as the "floatDirection" serialization
 * entry.
 */
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    public sealed class FloatAnimation : Animation, IDirectionAnimation, IShapeFloatAnimation
    {
        public const string LocalName = "float";

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Float;

        /// <summary>
        /// This is derived, not stored. FloatDirection Ascend reports FloatIn, and any other value
        /// reports FloatOut.
        /// </summary>
        public override AnimationType AnimationType => FloatDirection == FloatDirection.Ascend
                    ? AnimationType.FloatIn
                    : AnimationType.FloatOut;

        public FloatDirection FloatDirection { get; set; }

        /// <summary>
        /// Explicit and read-only. The cast keeps the underlying number, so the Direction seen is
        /// whichever Direction member has the same value.
        /// </summary>
        Direction IDirectionAnimation.Direction => (Direction)FloatDirection;

        /// <summary>
        /// Exit true gives Descend and so FloatOut; exit false gives Ascend and so FloatIn.
        /// </summary>
        public FloatAnimation(bool exit)
        {
            FloatDirection = exit ? FloatDirection.Descend : FloatDirection.Ascend;
        }

        public FloatAnimation(FloatAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            FloatDirection = other.FloatDirection;
        }

        public FloatAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        internal FloatAnimation( SerializationInfo info,  StreamingContext context ) : base( info, context ){}

        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            XElement xElement = base.CreateXElement(writer, name);
            xElement.Add(EnumValue.ToXAttribute("dir", FloatDirection));
            return xElement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            FloatDirection = xelement.Attribute<FloatDirection>("dir");
        }

        /// <summary>
        /// This entry name differs from the "direction" key that DirectionAnimation uses.
        /// </summary>
        public override void GetObjectData( SerializationInfo info,  StreamingContext context )
        {
            base.GetObjectData(info, context);
            info.AddValue("floatDirection", FloatDirection);
        }

        /// <summary>
        /// Handles only the "floatDirection" entry and returns true for it. Any other entry is
        /// passed to the base to handle.
        /// </summary>
        protected override bool SetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
        {
            object val;
            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "floatDirection")) != null)
            {
                FloatDirection = (FloatDirection)val;
                return true;
            }
            return base.SetObjectData(entry, c, context);
        }
    }
}
