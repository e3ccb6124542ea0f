/*
 * Scales a colour's green channel by a percentage, as an in-place step in a chain of theme colour
 * adjustments.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class GreenModulation : PercentageType<GreenModulationModel>
    {
        public GreenModulation()
        {
        }

        public GreenModulation(GreenModulationModel model) : base(model)
        {
        }

        public GreenModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private GreenModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Works on the linear channel, so Value 50000 halves ScG; WPF then recomputes the byte
            // channel G from it, so G does not simply halve.
            color.ScG *= this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<GreenModulation>();
        }
    }
}
