using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Scales the HSL hue by the percentage; saturation, luminance and alpha are kept.
    /// </summary>
    [Serializable]
    internal sealed class HueModulation : PercentageType
    {
        public override string LocalName => "hueMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double sat = 0;
            double lum = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            hue *= Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            // Alpha is left untouched because only the RGB channels are replaced.
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public HueModulation()
        {
        }

        public HueModulation(HueModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public HueModulation(XElement xelement)
            : base(xelement)
        {
        }

        public HueModulation(XmlReader reader)
            : base(reader)
        {
        }

        private HueModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
