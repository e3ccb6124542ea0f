/*
 * Shifts a color's HSL saturation by Percentage; this is the "satOff" element. It converts to HSL
 * and back and copies only R, G and B, so alpha is kept.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class SaturationOffset : PercentageType
    {
        public override string LocalName => "satOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            double hue = 0;
            double lum = 0;
            double sat = 0;

            ColorConverter.RGB2HSL(color, out hue, out sat, out lum);

            // This is an absolute shift: Value 30000 adds 0.3, so saturation 0.4 becomes 0.7. A
            // negative Value moves the color toward gray.
            sat += Percentage;
            
            var newClr = ColorConverter.HSL2RGB(hue, sat, lum); 
            color.R = newClr.R;
            color.G = newClr.G;
            color.B = newClr.B;
        }

        public SaturationOffset()
        {
        }

        public SaturationOffset(SaturationOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public SaturationOffset(XElement xelement)
            : base(xelement)
        {
        }

        public SaturationOffset(XmlReader reader)
            : base(reader)
        {
        }

        private SaturationOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
