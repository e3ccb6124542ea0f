/*
 * Leaf text element tagged "fmtText", the same tag as ParagraphFormattedTextModel but a separate
 * type.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("fmtText")]
    public sealed class ShapeFormattedTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeFormattedTextModel>(deep);
        }
    }
}
