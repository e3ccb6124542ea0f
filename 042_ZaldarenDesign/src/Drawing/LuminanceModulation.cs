/*
 * Scales a color's HSL lightness by Percentage; this is the "lumMod" element. The color is split
 * into hue, saturation and lightness, the lightness is multiplied, and the result is rebuilt into
 * R, G and B while alpha is left as it was.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class LuminanceModulation : PercentageType
    {
        public override string LocalName => "lumMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double lum = 0;
            double sat = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // A Value of 75000 gives Percentage 0.75, so lightness 0.6 becomes 0.45. A Value above
            // 100000 brightens the color, and 0 gives lightness 0.
            lum *= Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public LuminanceModulation()
        {
        }

        public LuminanceModulation(LuminanceModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public LuminanceModulation(XElement xelement)
            : base(xelement)
        {
        }

        public LuminanceModulation(XmlReader reader)
            : base(reader)
        {
        }

        private LuminanceModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
