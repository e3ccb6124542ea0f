/*
 * Scales a color's HSL saturation by Percentage; this is the "satMod" element, also exposed
 * through ISaturationModulation. Hue, lightness and alpha are kept because only saturation changes
 * before R, G and B are rebuilt.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class SaturationModulation : PercentageType,
                                                ISaturationModulation
    {
        public override string LocalName => "satMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double lum = 0;
            double sat = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // Value 80000 gives 0.8, so saturation 0.5 becomes 0.4. Value 0 turns the color gray,
            // and values above 100000 intensify it.
            sat *= Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum); 
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public SaturationModulation()
        {
        }

        public SaturationModulation(SaturationModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public SaturationModulation(XElement xelement)
            : base(xelement)
        {
        }

        public SaturationModulation(XmlReader reader)
            : base(reader)
        {
        }

        private SaturationModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
