using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Reads each channel byte as a linear scRGB value and writes its sRGB byte. Alpha is left alone.
    /// </summary>
    [Serializable]
    internal sealed class Gamma : ThemeColorElement
    {
        public override string LocalName => "gamma";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            var converted = System.Windows.Media.Color.FromScRgb(1f, color.R / 255f, color.G / 255f, color.B / 255f);
            color.R = converted.R;
            color.G = converted.G;
            color.B = converted.B;
        }

        public Gamma()
        {
        }

        public Gamma(Gamma other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Gamma(XmlReader reader)
            : base(reader)
        {
        }

        private Gamma(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
