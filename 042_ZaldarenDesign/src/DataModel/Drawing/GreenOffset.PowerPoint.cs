/*
 * Shifts a colour's green channel by a fixed percentage, as one in-place step of a theme colour
 * adjustment chain.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class GreenOffset : PercentageType<GreenOffsetModel>
    {
        public GreenOffset()
        {
        }

        public GreenOffset(GreenOffsetModel model) : base(model)
        {
        }

        public GreenOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private GreenOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Adds Percentage to the linear green value, so Value 10000 adds 0.1 and a negative
            // Value subtracts; red, blue and alpha are left alone.
            color.ScG += this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<GreenOffset>();
        }
    }
}
