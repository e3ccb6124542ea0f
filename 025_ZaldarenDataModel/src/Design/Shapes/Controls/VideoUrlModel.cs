/*
 * Text leaf element "url" holding the URL text of a video shape, cloned as its own sealed type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    using Zaldaren.DataModel.SimpleModels;

    [Schema("url")]
    public sealed class VideoUrlModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VideoUrlModel>(deep);
        }
    }
}
