/*
 * A float rectangle under the schema name "rect", used as the Bounds child of ZoomPanBoundsModel;
 * it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("rect")]
    public sealed class ZoomPanBoundsRectangleModel : RectangleFModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomPanBoundsRectangleModel>(deep);
        }
    }
}
