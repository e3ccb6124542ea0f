/*
 * Shifts a colour's hue by a fixed angle through an HSL round trip, keeping saturation and
 * luminance, as one in-place theme colour adjustment step.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class HueOffset : AngleType<HueOffsetModel>
    {
        public HueOffset()
        {
        }

        public HueOffset(HueOffsetModel model) : base(model)
        {
        }

        public HueOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private HueOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out var luminance);
            // Angle is Value divided by 21600000, so 5400000 adds 0.25 to the hue; AngleType's
            // Validate admits 0 to 21600000, so the shift lies between 0 and 1. Only R, G and B
            // are copied back, leaving alpha as it was.
            hue += Angle;

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(hue, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<HueOffset>();
        }
    }
}
