/*
 * Leaf text element tagged "fmtText", declared by ParagraphModel as its formatted-text child.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("fmtText")]
    public sealed class ParagraphFormattedTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParagraphFormattedTextModel>(deep);
        }
    }
}
