using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Sets the green channel to an absolute level and leaves red, blue and alpha alone.
    /// </summary>
    [Serializable]
    internal sealed class Green : PercentageType
    {
        public override string LocalName => "green";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Writes the linear scRGB channel, not the sRGB byte.
            color.ScG = Percentage;
        }

        public Green()
        {
        }

        public Green(Green other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Green(XElement xelement)
            : base(xelement)
        {
        }

        public Green(XmlReader reader)
            : base(reader)
        {
        }

        private Green(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
