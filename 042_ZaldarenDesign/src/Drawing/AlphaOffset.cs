using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Shifts the opacity by the percentage, so a negative value makes the colour more transparent.
    /// </summary>
    [Serializable]
    internal sealed class AlphaOffset : PercentageType
    {
        public override string LocalName => "alphaOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScA += Percentage;
        }

        public AlphaOffset()
        {
        }

        public AlphaOffset(AlphaOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public AlphaOffset(XElement xelement)
            : base(xelement)
        {
        }

        public AlphaOffset(XmlReader reader)
            : base(reader)
        {
        }

        private AlphaOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
