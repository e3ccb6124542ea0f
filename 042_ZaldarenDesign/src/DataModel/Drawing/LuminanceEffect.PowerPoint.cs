/*
 * Moves a colour's HSL luminance toward white or black by a share of the remaining distance,
 * keeping hue, saturation and alpha; Graduation uses it for its table-driven shades.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using static System.Math;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class LuminanceEffect : PercentageType<LuminanceEffectModel>
    {
        public LuminanceEffect()
        {
        }

        public LuminanceEffect(LuminanceEffectModel model) : base(model)
        {
        }

        public LuminanceEffect(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private LuminanceEffect(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);

            // gamma is the gap to the target end: 1 − L when Percentage is zero or positive, and L
            // when it is negative.
            var gamma = Abs((Percentage >= 0 ? 1 : 0) - luminance);

            // With L = 0.4, Value 50000 gives 0.4 + 0.6 × 0.5 = 0.7, and Value -25000 gives 0.4 −
            // 0.4 × 0.25 = 0.3; while Percentage lies within -1 to 1, the result stays in 0 to 1.
            luminance += (gamma * Percentage);

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<LuminanceEffect>();
        }
    }
}
