using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// Shifts the green channel by the percentage and leaves the other channels unchanged.
    /// </summary>
    [Serializable]
    internal sealed class GreenOffset : PercentageType
    {
        public override string LocalName => "greenOff";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScG += Percentage;
        }

        public GreenOffset()
        {
        }

        public GreenOffset(GreenOffset other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public GreenOffset(XElement xelement)
            : base(xelement)
        {
        }

        public GreenOffset(XmlReader reader)
            : base(reader)
        {
        }

        private GreenOffset(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
