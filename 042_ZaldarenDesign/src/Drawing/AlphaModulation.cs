using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Scales the opacity by the percentage and leaves the colour channels unchanged.
    /// </summary>
    [Serializable]
    internal sealed class AlphaModulation : PercentageType
    {
        public override string LocalName => "alphaMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScA *= Percentage;
        }

        public AlphaModulation()
        {
        }

        public AlphaModulation(AlphaModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public AlphaModulation(XElement xelement)
            : base(xelement)
        {
        }

        public AlphaModulation(XmlReader reader)
            : base(reader)
        {
        }

        private AlphaModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
