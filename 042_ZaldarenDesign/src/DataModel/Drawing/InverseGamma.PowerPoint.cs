/*
 * Passes each byte channel through ColorExt.sRgbToScRgb and scales the result back to a byte, the
 * reverse of the conversion Gamma performs; alpha is not touched.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using static System.Math;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;
    using Zaldaren.Windows;

    [Serializable]
    internal sealed class InverseGamma : ThemeColorElement<InverseGammaModel>
    {
        public InverseGamma()
        {
        }

        public InverseGamma(InverseGammaModel model) : base(model)
        {
        }

        public InverseGamma(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private InverseGamma(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override void Apply(ref Color color)
        {
            float r = ColorExt.sRgbToScRgb(color.R);
            float g = ColorExt.sRgbToScRgb(color.G);
            float b = ColorExt.sRgbToScRgb(color.B);

            // The converted value is treated as a fraction from 0 to 1, so multiplying by 255 and
            // rounding gives the byte; for example, a result of 0.5 gives 127.5, which Math.Round
            // takes to the even 128.
            color.R = (byte)Round(r * 255);
            color.G = (byte)Round(g * 255);
            color.B = (byte)Round(b * 255);
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<InverseGamma>();
        }
    }
}
