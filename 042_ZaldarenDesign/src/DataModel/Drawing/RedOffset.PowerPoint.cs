/*
 * Shifts a colour's red channel by a fixed percentage, as one in-place step of a theme colour
 * adjustment chain.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class RedOffset : PercentageType<RedOffsetModel>
    {
        public RedOffset()
        {
        }

        public RedOffset(RedOffsetModel model) : base(model)
        {
        }

        public RedOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private RedOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Adds Percentage to the linear red value, so Value 10000 adds 0.1 and a negative
            // Value subtracts; green, blue and alpha are left alone.
            color.ScR += this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<RedOffset>();
        }
    }
}
