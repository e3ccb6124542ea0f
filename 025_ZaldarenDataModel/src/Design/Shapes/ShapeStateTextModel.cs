/*
 * Text element of a shape state; storage and cloning come from ModelLeafTextElement.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("text")]
    public sealed class ShapeStateTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ShapeStateTextModel>(deep);
        }
    }
}
