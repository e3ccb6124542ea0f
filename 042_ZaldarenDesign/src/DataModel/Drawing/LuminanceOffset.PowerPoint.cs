/*
 * Adds a fixed percentage to a colour's HSL luminance, keeping hue and saturation; Graduation runs
 * it after a LuminanceModulation to lift dark shades.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class LuminanceOffset : PercentageType<LuminanceOffsetModel>
    {
        public LuminanceOffset()
        {
        }

        public LuminanceOffset(LuminanceOffsetModel model) : base(model)
        {
        }

        public LuminanceOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private LuminanceOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // An additive shift: Value 25000 turns L = 0.5 into 0.75, and a negative Value
            // darkens. The sum is handed to HSL2RGB without a range check in this method, and
            // alpha is left as it was.
            luminance += Percentage;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<LuminanceOffset>();
        }
    }
}
