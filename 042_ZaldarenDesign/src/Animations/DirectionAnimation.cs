using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// Represents a base class for directional animations.
    /// </summary>
    /// <remarks>
    /// This class extends the <see cref="Animation"/> class to provide functionality specific to animations
    /// that include a direction property.
    /// It implements the <see cref="ISerializable"/> and <see cref="IXElementCreator"/> interfaces to support
    /// serialization and XML element creation.
    /// </remarks>
    public abstract class DirectionAnimation : Animation, IDirectionAnimation, IShapeDirectionAnimation, ISerializable, IXElementCreator
    {
        /// <summary>
        /// Gets or sets the direction of the animation.
        /// </summary>
        public Direction Direction {  get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionAnimation"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor initializes the <see cref="Direction"/> property to its default value.
        /// </remarks>
        protected DirectionAnimation()
        {
            // None is the starting value. Subclasses such as FlyAnimation set their own default
            // after this runs.
            Direction = Direction.None;
        }

        /// <inheritdoc cref="Animation"/>
        protected DirectionAnimation(DirectionAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The direction is copied here, so subclass copy constructors do not need to copy it
            // again.
            Direction = other.Direction;
        }

        /// <inheritdoc cref="Animation"/>
        protected DirectionAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <inheritdoc cref="Animation"/>
        protected DirectionAnimation( SerializationInfo info, StreamingContext context ) : base(info, context) { }

        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            XElement xElement = base.CreateXElement(writer, name);
            // The direction is written as the "dir" attribute. The binary path below uses the key
            // "direction", so the two formats use different names.
            xElement.Add(EnumValue.ToXAttribute("dir", Direction));
            return xElement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The base reads its own attributes first, and then "dir" is read into Direction.
            Direction = xelement.Attribute<Direction>("dir");
        }

        public override void GetObjectData( SerializationInfo info,  StreamingContext context )
        {
            base.GetObjectData(info, context);
            info.AddValue("direction", Direction);
        }

        protected override bool SetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
        {
            object val;
            // Returning true means this level has used the entry. Any other key falls through to
            // the base.
            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "direction")) != null)
            {
                Direction = (Direction)val;
                return true;
            }
            return base.SetObjectData(entry, c, context);
        }
    }
}
