using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Sets the HSL luminance to the percentage; hue, saturation and alpha are kept.
    /// </summary>
    [Serializable]
    internal sealed class Luminance : PercentageType
    {
        public override string LocalName => "lum";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double sat = 0;
            double lum = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            lum = Percentage;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            // Alpha is left untouched because only the RGB channels are replaced.
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public Luminance()
        {
        }

        public Luminance(Luminance other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Luminance(XElement xelement)
            : base(xelement)
        {
        }

        public Luminance(XmlReader reader)
            : base(reader)
        {
        }

        private Luminance(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
