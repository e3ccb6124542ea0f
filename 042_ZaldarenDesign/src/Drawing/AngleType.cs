using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Base for steps whose integer value is an angle in 1/60000 of a degree.
    /// </summary>
    [Serializable]
    internal abstract class AngleType : ValueType
    {
        protected AngleType()
        {
        }

        protected AngleType(AngleType other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected AngleType(XElement xelement)
            : base(xelement)
        {
        }

        protected AngleType(XmlReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// The angle as a fraction of a full turn: 21600000 (360 degrees) gives 1.0.
        /// </summary>
        internal float Angle
        {
            get { return (float)Value / 21600000F; }
        }

        /// <summary>
        /// Only 0 to 21600000, one full turn, is accepted.
        /// </summary>
        protected override int Validate(int value)
        {
            if (value < 0 || value > 21600000)
            {
                throw new ArgumentOutOfRangeException("value", Properties.Resources.AngleRangeError);
            }
            return value;
        }

        protected AngleType(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
