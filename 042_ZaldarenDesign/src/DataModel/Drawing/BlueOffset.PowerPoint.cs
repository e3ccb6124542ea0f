/*
 * Shifts a colour's blue channel by a fixed percentage, as one in-place step of a theme colour
 * adjustment chain.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class BlueOffset : PercentageType<BlueOffsetModel>
    {
        public BlueOffset()
        {
        }

        public BlueOffset(BlueOffsetModel model) : base(model)
        {
        }

        public BlueOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private BlueOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Adds Percentage to the linear blue value, so Value 10000 adds 0.1 and a negative
            // Value subtracts; red, green and alpha are left alone.
            color.ScB += this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<BlueOffset>();
        }
    }
}
