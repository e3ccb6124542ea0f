/*
 * Inverts a colour by replacing each linear channel with its distance from full intensity, as one
 * in-place adjustment step; alpha is not changed.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Inverse : ThemeColorElement<InverseModel>
    {
        public Inverse()
        {
        }

        public Inverse(InverseModel model) : base(model)
        {
        }

        public Inverse(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Inverse(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public override void Apply(ref Color color)
        {
            // Works on the Sc (linear) values, so ScR 0.25 becomes 0.75; WPF then recomputes the
            // byte channel, which is not simply 255 minus the old byte.
            color.ScR = 1.0f - color.ScR;
            color.ScG = 1.0f - color.ScG;
            color.ScB = 1.0f - color.ScB;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Inverse>();
        }
    }
}
