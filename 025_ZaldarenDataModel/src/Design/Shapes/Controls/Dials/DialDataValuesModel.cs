/*
 * Child element "values" of the dial data, holding a start and an end value that begin at 0 and
 * 12.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls.Dials
{
    using SimpleModels;
    using SimpleTypes;

    [Schema("values")]
    public sealed class DialDataValuesModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DialDataValuesModel>(deep);
        }

        [Schema("start")]
        public SingleValue Start { get; set; } = 0f;

        [Schema("end")]
        public SingleValue End { get; set; } = 12f;
    }
}
