using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Reads each channel byte as sRGB and writes its linear scRGB value as the byte. Alpha is left alone.
    /// </summary>
    [Serializable]
    internal sealed class InverseGamma : ThemeColorElement
    {
        public override string LocalName => "invGamma";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            var linear = System.Windows.Media.Color.FromRgb(color.R, color.G, color.B);
            color.R = (byte)Math.Round(linear.ScR * 255);
            color.G = (byte)Math.Round(linear.ScG * 255);
            color.B = (byte)Math.Round(linear.ScB * 255);
        }

        public InverseGamma()
        {
        }

        public InverseGamma(InverseGamma other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public InverseGamma(XmlReader reader)
            : base(reader)
        {
        }

        private InverseGamma(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
