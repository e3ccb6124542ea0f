/*
 * Turns a colour into a shade of grey by setting red, green and blue to one weighted sum of the
 * original channels; alpha stays as it was.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using static System.Math;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Gray : ThemeColorElement<GrayModel>
    {
        public Gray()
        {
        }

        public Gray(GrayModel model) : base(model)
        {
        }

        public Gray(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Gray(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override void Apply(ref Color color)
        {
            // Each weighted term is rounded before adding; the weights total 0.99, so the sum
            // peaks at 54 + 181 + 18 = 253 for white and the byte cast never overflows.
            var b = (byte)(Round(0.21f * color.R) + Round(0.71f * color.G) + Round(0.07 * color.B));
            color.R = b;
            color.G = b;
            color.B = b;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Gray>();
        }
    }
}
