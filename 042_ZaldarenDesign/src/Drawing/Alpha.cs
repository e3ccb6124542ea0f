using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Sets the opacity to an absolute level, so 50000 gives half opacity; the colour channels are left alone.
    /// </summary>
    [Serializable]
    internal sealed class Alpha : PercentageType, IAlpha
    {
        public override string LocalName => "alpha";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Replaces the alpha rather than scaling it.
            color.ScA = Percentage;
        }

        public Alpha()
        {
        }

        public Alpha(Alpha other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Alpha(XElement xelement)
            : base(xelement)
        {
        }

        public Alpha(XmlReader reader)
            : base(reader)
        {
        }

        private Alpha(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
