using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Scales the green channel by the percentage and leaves the other channels unchanged.
    /// </summary>
    [Serializable]
    internal sealed class GreenModulation : PercentageType
    {
        public override string LocalName => "greenMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScG *= Percentage;
        }

        public GreenModulation()
        {
        }

        public GreenModulation(GreenModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public GreenModulation(XElement xelement)
            : base(xelement)
        {
        }

        public GreenModulation(XmlReader reader)
            : base(reader)
        {
        }

        private GreenModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
