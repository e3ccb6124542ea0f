/*
 * Adds Percentage to a color's linear scRGB red channel; this is the "redOff" element. Green, blue
 * and alpha stay as they were.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class RedOffset : PercentageType
    {
        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Value 25000 adds 0.25, so ScR 0.4 becomes 0.65, and a negative Value subtracts
            // instead.
            color.ScR += Percentage;
        }

        public RedOffset()
        {
        }

        public RedOffset(RedOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public RedOffset(XElement xelement)
            : base(xelement)
        {
        }

        public RedOffset(XmlReader reader)
            : base(reader)
        {
        }

        private RedOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        public override string LocalName => "redOff";
    }
}
