using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Sets the blue channel to an absolute level and leaves red, green and alpha alone.
    /// </summary>
    [Serializable]
    internal sealed class Blue : PercentageType
    {
        public override string LocalName => "blue";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Writes the linear scRGB channel, not the sRGB byte.
            color.ScB = Percentage;
        }

        public Blue()
        {
        }

        public Blue(Blue other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Blue(XElement xelement)
            : base(xelement)
        {
        }

        public Blue(XmlReader reader)
            : base(reader)
        {
        }

        private Blue(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
