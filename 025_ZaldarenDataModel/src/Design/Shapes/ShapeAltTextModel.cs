/*
 * Leaf text element tagged "alt" that holds alternate text and is cloned as its own type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("alt")]
    public sealed class ShapeAltTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeAltTextModel>(deep);
        }
    }
}
