/*
 * Scales a colour's blue channel by a percentage, as an in-place step in a chain of theme colour
 * adjustments.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class BlueModulation : PercentageType<BlueModulationModel>
    {
        public BlueModulation()
        {
        }

        public BlueModulation(BlueModulationModel model) : base(model)
        {
        }

        public BlueModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private BlueModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Works on the linear channel, so Value 50000 halves ScB; WPF then recomputes the byte
            // channel B from it, so B does not simply halve.
            color.ScB *= this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<BlueModulation>();
        }
    }
}
