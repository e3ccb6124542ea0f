/*
 * Sets a color's red channel to Percentage; this is the "red" element. Green, blue and alpha are
 * left untouched.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class Red : PercentageType
    {
        public override string LocalName => "red";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // ScR is the linear scRGB channel, where 1.0 is full intensity. Value 100000 gives
            // full red, and 50000 gives 0.5 in linear space, which is not half of the 0 to 255
            // byte range.
            color.ScR = Percentage;
        }

        public Red()
        {
        }

        public Red(Red other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Red(XElement xelement)
            : base(xelement)
        {
        }

        public Red(XmlReader reader)
            : base(reader)
        {
        }

        private Red(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
