/*
 * Leaf text element serialized as "embed"; its only member clones it as its own type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    [SchemaAttribute("embed")]
    public sealed class VideoEmbedCodeModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<VideoEmbedCodeModel>(deep);
        }
    }
}
