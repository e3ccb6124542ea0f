using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Shifts the blue channel by the percentage and leaves the other channels unchanged.
    /// </summary>
    [Serializable]
    internal sealed class BlueOffset : PercentageType
    {
        public override string LocalName => "blueOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScB += Percentage;
        }

        public BlueOffset()
        {
        }

        public BlueOffset(BlueOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public BlueOffset(XElement xelement)
            : base(xelement)
        {
        }

        public BlueOffset(XmlReader reader)
            : base(reader)
        {
        }

        private BlueOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
