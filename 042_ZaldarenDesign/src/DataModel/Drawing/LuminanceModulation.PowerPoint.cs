/*
 * Scales a colour's HSL luminance by a percentage, keeping hue and saturation; Graduation combines
 * it with LuminanceOffset to build its fixed shades.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class LuminanceModulation : PercentageType<LuminanceModulationModel>
    {
        public LuminanceModulation()
        {
        }

        public LuminanceModulation(LuminanceModulationModel model) : base(model)
        {
        }

        public LuminanceModulation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private LuminanceModulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // Value 75000 keeps three quarters of the luminance, so L = 0.8 becomes 0.6, and
            // values above 100000 brighten. Only R, G and B are copied back from the conversion,
            // which leaves alpha unchanged.
            luminance *= Percentage;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<LuminanceModulation>();
        }
    }
}
