/*
 * Multiplies a color's linear scRGB red channel by Percentage; this is the "redMod" element.
 * Green, blue and alpha stay as they were.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class RedModulation : PercentageType
    {
        public override string LocalName => "redMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Value 50000 halves the channel, so ScR 0.8 becomes 0.4. Value 200000 doubles it, and
            // 0 removes red entirely.
            color.ScR *= Percentage;
        }

        public RedModulation()
        {
        }

        public RedModulation(RedModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public RedModulation(XElement xelement)
            : base(xelement)
        {
        }

        public RedModulation(XmlReader reader)
            : base(reader)
        {
        }

        private RedModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
