/*
 * Reuses the general size model under the schema name "sz", so a movie's size serializes as its
 * own element type.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    [SchemaAttribute("sz")]
    public sealed class VideoMovieSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<VideoMovieSizeModel>(deep);
        }
    }
}
