/*
 * Sets a colour's hue to a fixed angle while keeping its saturation and luminance, as one in-place
 * theme colour adjustment; alpha is not changed.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Hue : AngleType<HueModel>
    {
        public Hue()
        {
        }

        public Hue(HueModel model) : base(model)
        {
        }

        public Hue(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Hue(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            double hue, saturation, luminance;
            // Only the saturation and luminance from this conversion are used. The existing hue is
            // replaced by Angle, the stored value as a fraction of a full turn, so 5400000 passes
            // 0.25.
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out hue, out saturation, out luminance);

            var result = Zaldaren.Drawing.ColorConverter.HSL2RGB(Angle, saturation, luminance);
            color.R = result.R;
            color.G = result.G;
            color.B = result.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Hue>();
        }
    }
}
