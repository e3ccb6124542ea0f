/*
 * Sets a colour's red channel to a fixed level, as one step in a theme colour adjustment chain
 * that edits the colour in place.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Red : PercentageType<RedModel>
    {
        public Red()
        {
        }

        public Red(RedModel model) : base(model)
        {
        }

        public Red(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Red(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Overwrites the linear red channel with Percentage, so Value 50000 gives ScR 0.5
            // whatever it was before; the other channels and alpha are kept.
            color.ScR = this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Red>();
        }
    }
}
