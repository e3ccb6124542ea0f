/*
 * Moves a color's HSL lightness toward white or black by a fraction, keeping hue, saturation and
 * alpha. This is the "lumEff" element. The fraction comes from Percentage in PercentageType, and
 * the constructors pass copy, XML and serialization sources on to that base.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class LuminanceEffect : PercentageType
    {
        public override string LocalName => "lumEff";

        public LuminanceEffect()
        {
        }

        public LuminanceEffect(LuminanceEffect other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public LuminanceEffect(XElement xelement)
            : base(xelement)
        {
        }

        public LuminanceEffect(XmlReader reader)
            : base(reader)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue;
            double lum;
            double sat;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // The target is 1 (white) when Percentage is zero or positive and 0 (black) when it is
            // negative, so lum moves by that fraction of the remaining gap. For example, lum 0.4
            // with Percentage 0.5 gives 0.4 + 0.6 * 0.5 = 0.7, and with -0.5 it gives 0.4 - 0.4 *
            // 0.5 = 0.2.
            double dist = Math.Abs((Percentage >= 0 ? 1 : 0) - lum);
            lum += dist * Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            // Only R, G and B are copied back, so the input alpha stays as it was.
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        private LuminanceEffect(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
