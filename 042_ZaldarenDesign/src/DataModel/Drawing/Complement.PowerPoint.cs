/*
 * Replaces a colour with its complement by reflecting each byte channel across the midpoint of its
 * highest and lowest channels, leaving alpha untouched.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using static System.Math;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Complement : ThemeColorElement<ComplementModel>
    {
        public Complement()
        {
        }

        public Complement(ComplementModel model) : base(model)
        {
        }

        public Complement(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Complement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override void Apply(ref Color color)
        {
            int max = Max(Max(color.R, color.G), color.B);

            int min = color.R;
            min = Min(min, color.G);
            min = Min(min, color.B);

            // Each channel lies between min and max, so k minus it does too and the byte casts
            // cannot overflow; for (200, 100, 50) k is 250 and the result is (50, 150, 200).
            int k = max + min;

            color.R = (byte)(k - color.R);
            color.G = (byte)(k - color.G);
            color.B = (byte)(k - color.B);
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Complement>();
        }
    }
}
