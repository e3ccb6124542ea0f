/*
 * Slide layer for result slides that adds nothing to SlideLayerModel except the resultSldLayer
 * element name and its clone type.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("resultSldLayer")]
    public sealed class ResultSlideLayerModel : SlideLayerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ResultSlideLayerModel>(deep);
        }
    }
}
