/*
 * Sets a colour's green channel to a fixed level, as one step in a theme colour adjustment chain
 * that edits the colour in place.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Green : PercentageType<GreenModel>
    {
        public Green()
        {
        }

        public Green(GreenModel model) : base(model)
        {
        }

        public Green(System.Xml.XmlReader reader) : base(reader)
        {
        }

        public Green(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Overwrites the linear green channel with Percentage, so Value 50000 gives ScG 0.5
            // whatever it was before; the other channels and alpha are kept.
            color.ScG = this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Green>();
        }
    }
}
