/*
 * Shape state tagged "radioShapeState" that adds nothing to ShapeStateModel except its tag and a
 * same-type clone.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("radioShapeState")]
    public sealed class RadioButtonShapeStateModel : ShapeStateModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RadioButtonShapeStateModel>(deep);
        }
    }
}
