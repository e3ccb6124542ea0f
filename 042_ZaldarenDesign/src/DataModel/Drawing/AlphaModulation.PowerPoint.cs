/*
 * Scales a colour's alpha by a percentage value, as one step in a chain of theme colour
 * adjustments; Apply edits the passed colour in place and CloneElement returns a copy of the same
 * type.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class AlphaModulation : PercentageType<AlphaModulationModel>
    {
        public AlphaModulation()
        {
        }

        public AlphaModulation(AlphaModulationModel model) : base(model)
        {
        }

        public AlphaModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private AlphaModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Multiplying the linear alpha by Percentage (Value / 100000) means 50000 halves the
            // opacity, while red, green and blue stay as they are.
            color.ScA *= this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<AlphaModulation>();
        }
    }
}
