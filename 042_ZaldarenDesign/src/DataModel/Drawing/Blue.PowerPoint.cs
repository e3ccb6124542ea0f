/*
 * Sets a colour's blue channel to a fixed level, as one step in a theme colour adjustment chain
 * that edits the colour in place.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Blue : PercentageType<BlueModel>
    {
        public Blue()
        {
        }

        public Blue(BlueModel model) : base(model)
        {
        }

        public Blue(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Blue(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Overwrites the linear blue channel with Percentage, so Value 100000 gives full blue
            // whatever it was before; the other channels and alpha stay as they are.
            color.ScB = this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Blue>();
        }
    }
}
