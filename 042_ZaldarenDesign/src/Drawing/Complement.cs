using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Turns the colour into its complement: each channel becomes max + min less itself. Alpha is left alone.
    /// </summary>
    [Serializable]
    internal sealed class Complement : ThemeColorElement
    {
        public override string LocalName => "comp";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            int max = Math.Max(Math.Max(color.R, color.G), color.B);
            int min = Math.Min(Math.Min(color.R, color.G), color.B);
            int k = max + min;

            color.R = (byte)(k - color.R);
            color.G = (byte)(k - color.G);
            color.B = (byte)(k - color.B);
        }

        public Complement()
        {
        }

        public Complement(Complement other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Complement(XmlReader reader)
            : base(reader)
        {
        }

        private Complement(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
