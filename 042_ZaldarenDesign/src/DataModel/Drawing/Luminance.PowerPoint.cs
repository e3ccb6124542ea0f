/*
 * Sets a colour's HSL luminance to a fixed percentage while keeping its hue and saturation, as one
 * in-place step of a theme colour adjustment chain.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Luminance : PercentageType<LuminanceModel>
    {
        public Luminance()
        {
        }

        public Luminance(LuminanceModel model) : base(model)
        {
        }

        public Luminance(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Luminance(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // Replaces the luminance rather than scaling it: Value 50000 gives luminance 0.5
            // whatever the input was. Only R, G and B are written back from the converted result,
            // so alpha keeps its value.
            luminance = Percentage;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Luminance>();
        }
    }
}
