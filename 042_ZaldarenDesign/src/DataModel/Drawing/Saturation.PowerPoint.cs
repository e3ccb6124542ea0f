/*
 * Sets a colour's HSL saturation to a fixed percentage while keeping hue and luminance, as one
 * in-place theme colour adjustment step.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Saturation : PercentageType<SaturationModel>
    {
        public Saturation()
        {
        }

        public Saturation(SaturationModel model) : base(model)
        {
        }

        public Saturation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Saturation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // Replaces the saturation rather than scaling it: Value 0 yields a grey of the same
            // luminance, and 100000 the fully saturated colour. Only R, G and B are written back,
            // so alpha is kept.
            saturation = Percentage;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Saturation>();
        }
    }
}
