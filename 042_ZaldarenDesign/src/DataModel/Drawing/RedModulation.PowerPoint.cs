/*
 * Scales a colour's red channel by a percentage, as an in-place step in a chain of theme colour
 * adjustments.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class RedModulation : PercentageType<RedModulationModel>
    {
        public RedModulation()
        {
        }

        public RedModulation(RedModulationModel model) : base(model)
        {
        }

        public RedModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private RedModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Works on the linear channel, so Value 50000 halves ScR; WPF then recomputes the byte
            // channel R from it, so R does not simply halve.
            color.ScR *= this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<RedModulation>();
        }
    }
}
