/*
 * Replaces a color's HSL saturation with Percentage; this is the "sat" element. Hue, lightness and
 * alpha are kept because the color is converted to HSL and only R, G and B are rebuilt from it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class Saturation : PercentageType
    {
        public override string LocalName => "sat";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double lum = 0;
            double sat = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // The saturation read by RGB2HSL is discarded. Value 0 yields a gray of the same
            // lightness, and 100000 gives full saturation.
            sat = Percentage;


            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public Saturation()
        {
        }

        public Saturation(Saturation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Saturation(XElement xelement)
            : base(xelement)
        {
        }

        public Saturation(XmlReader reader)
            : base(reader)
        {
        }

        private Saturation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
