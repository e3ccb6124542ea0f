/*
 * Leaf text element tagged "text", declared by ParagraphModel as its plain-text child.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("text")]
    public sealed class ParagraphTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParagraphTextModel>(deep);
        }
    }
}
