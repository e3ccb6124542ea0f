/*
 * Adds Percentage to a color's HSL lightness; this is the "lumOff" element. It converts to HSL and
 * back and writes only R, G and B, so alpha is kept.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class LuminanceOffset : PercentageType
    {
        public override string LocalName => "lumOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double lum = 0;
            double sat = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // This is an absolute shift, not a share of the remaining gap as in LuminanceEffect.
            // Value 20000 adds 0.2, so lightness 0.5 becomes 0.7, and a negative Value darkens.
            lum += Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public LuminanceOffset()
        {
        }

        public LuminanceOffset(LuminanceOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public LuminanceOffset(XElement xelement)
            : base(xelement)
        {
        }

        public LuminanceOffset(XmlReader reader)
            : base(reader)
        {
        }

        private LuminanceOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
