/*
 * Base for the color transforms whose integer Value is read as a fraction, where 100000 stands for
 * 100 percent. The luminance, saturation, red, shade and tint classes all share it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal abstract class PercentageType : ValueType
    {
        protected PercentageType()
        {
        }

        protected PercentageType(PercentageType other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected PercentageType(XElement xelement)
            : base(xelement)
        {
        }

        protected PercentageType(XmlReader reader)
            : base(reader)
        {
        }

        internal float Percentage
        {
            // Value 100000 maps to 1.0 and 50000 to 0.5. The float cast before dividing keeps the
            // fraction instead of truncating it to an integer.
            get { return (float)Value / 100000F; }
        }

        /// <summary>
        /// Accepts any int unchanged, so negative values and values above 100000 reach Percentage
        /// as they are.
        /// </summary>
        protected override int Validate(int value)
        {
            return value;
        }

        protected PercentageType(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
