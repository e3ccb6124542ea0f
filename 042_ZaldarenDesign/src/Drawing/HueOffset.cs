using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Turns the HSL hue by the stored angle; saturation, luminance and alpha are kept.
    /// </summary>
    [Serializable]
    internal sealed class HueOffset : AngleType
    {
        public override string LocalName => "hueOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double sat = 0;
            double lum = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            hue += Angle;

            var newClr = ColorConverter.HSL2RGB(hue, sat, lum);
            // Alpha is left untouched because only the RGB channels are replaced.
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public HueOffset()
        {
        }

        public HueOffset(HueOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public HueOffset(XElement xelement)
            : base(xelement)
        {
        }

        public HueOffset(XmlReader reader)
            : base(reader)
        {
        }

        private HueOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
