/*
 * Scales a colour's hue by a percentage through an HSL round trip, as one in-place step of a theme
 * colour adjustment chain.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class HueModulation : PercentageType<HueModulationModel>
    {
        public HueModulation()
        {
        }

        public HueModulation(HueModulationModel model) : base(model)
        {
        }

        public HueModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private HueModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // Multiplies the hue by Percentage, so Value 50000 halves it and 100000 leaves it
            // unchanged; saturation and luminance pass through, and only R, G and B are written
            // back, so alpha keeps its value.
            hue *= Percentage;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<HueModulation>();
        }
    }
}
