using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Turns the colour into a gray of its weighted brightness. Alpha is left alone.
    /// </summary>
    [Serializable]
    internal sealed class Gray : ThemeColorElement
    {
        public override string LocalName => "gray";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Each weighted term is rounded on its own; the weights sum to 0.99, so the byte never
            // overflows.
            var b = (byte)(Math.Round(0.21f * color.R) + Math.Round(0.71f * color.G) + Math.Round(0.07 * color.B));
            color.R = b;
            color.G = b;
            color.B = b;
        }

        public Gray()
        {
        }

        public Gray(Gray other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Gray(XmlReader reader)
            : base(reader)
        {
        }

        private Gray(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
