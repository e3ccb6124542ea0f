using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Scales the blue channel by the percentage and leaves the other channels unchanged.
    /// </summary>
    [Serializable]
    internal sealed class BlueModulation : PercentageType
    {
        public override string LocalName => "blueMod";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScB *= Percentage;
        }

        public BlueModulation()
        {
        }

        public BlueModulation(BlueModulation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public BlueModulation(XElement xelement)
            : base(xelement)
        {
        }

        public BlueModulation(XmlReader reader)
            : base(reader)
        {
        }

        private BlueModulation(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
