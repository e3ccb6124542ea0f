/*
 * Feeds dial values into the shared range alt-text builder. The dial's Minimum and Maximum become
 * the range ends, and the dial degree description and separator strings phrase the text.
 */
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    public sealed class DialShapeAltTextBuilder : RangeValueShapeAltTextBuilder
    {
        protected override float RangeStartValue => ((IShape)shape).DialData.Minimum;

        protected override float RangeEndValue => ((IShape)shape).DialData.Maximum;

        protected override KnownPlayerString RangeDescription => KnownPlayerString.DialDegreeDescription;

        protected override KnownPlayerString RangeSeparator => KnownPlayerString.DialDegreeSeparator;

        public DialShapeAltTextBuilder(IAccessibleShape shape, IVariables projectVariables) :
            base(shape, projectVariables)
        {
        }
    }
}
