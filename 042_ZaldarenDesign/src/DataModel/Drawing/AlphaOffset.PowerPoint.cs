/*
 * Shifts a colour's alpha by a fixed percentage, one adjustment step that edits the passed colour
 * in place; CloneElement gives a copy of the same type.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class AlphaOffset : PercentageType<AlphaOffsetModel>
    {
        public AlphaOffset()
        {
        }

        public AlphaOffset(AlphaOffsetModel model) : base(model)
        {
        }

        public AlphaOffset(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private AlphaOffset(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // Adds Percentage to the linear alpha, so Value 20000 raises ScA by 0.2 and a negative
            // Value lowers it; the colour channels stay unchanged.
            color.ScA += this.Percentage;
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<AlphaOffset>();
        }
    }
}
