/*
 * Passes each byte channel, scaled to 0 through 1, through ColorExt.ScRgbTosRgb as one in-place
 * theme colour adjustment step; alpha is not changed.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;
    using Zaldaren.Windows;

    [Serializable]
    internal sealed class Gamma : ThemeColorElement<GammaModel>
    {
        public Gamma()
        {
        }

        public Gamma(GammaModel model) : base(model)
        {
        }

        public Gamma(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Gamma(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override void Apply(ref Color color)
        {
            // Dividing by 255f turns the byte into the 0 to 1 fraction the conversion takes, and
            // its result is stored straight back as the byte channel; InverseGamma runs the
            // opposite conversion.
            color.R = ColorExt.ScRgbTosRgb(color.R / 255f);
            color.G = ColorExt.ScRgbTosRgb(color.G / 255f);
            color.B = ColorExt.ScRgbTosRgb(color.B / 255f);
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Gamma>();
        }
    }
}
