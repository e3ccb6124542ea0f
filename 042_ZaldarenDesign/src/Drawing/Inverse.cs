using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Inverts each linear scRGB channel. Alpha is left alone.
    /// </summary>
    [Serializable]
    internal sealed class Inverse : ThemeColorElement
    {
        public override string LocalName => "inv";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScR = 1.0f - color.ScR;
            color.ScG = 1.0f - color.ScG;
            color.ScB = 1.0f - color.ScB;
        }

        public Inverse()
        {
        }

        public Inverse(Inverse other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Inverse(XmlReader reader)
            : base(reader)
        {
        }

        private Inverse(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
