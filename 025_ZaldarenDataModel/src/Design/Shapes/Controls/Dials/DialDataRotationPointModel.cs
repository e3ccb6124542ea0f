/*
 * Child element "rotationPoint" of the dial data, holding an x and a y offset that start at 0 and
 * 12. As a leaf element it carries only these two values.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls.Dials
{
    using SimpleModels;
    using SimpleTypes;

    [Schema("rotationPoint")]
    public sealed class DialDataRotationPointModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DialDataRotationPointModel>(deep);
        }

        [Schema("xOffset")]
        public SingleValue XOffset { get; set; } = 0f;

        [Schema("yOffset")]
        public SingleValue YOffset { get; set; } = 12f;
    }
}
