/*
 * Collection of slide layers that accepts plain, feedback, result and tab layer models as
 * children, with an integer next-index attribute that starts at 0.
 */
using Zaldaren.DataModel.Storyline.Slides;

using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Slides
{
    [ChildElementInfo(typeof(SlideLayerModel))]
    [ChildElementInfo(typeof(FeedbackSlideLayerModel))]
    [ChildElementInfo(typeof(ResultSlideLayerModel))]
    [ChildElementInfo(typeof(TabSlideLayerModel))]

    [Schema("sldLayerLst")]
    public sealed class SlideLayersModel : SlideCollectionModel
    {
        [Schema("nextIdx")]
        public Int32Value NextIndex { get; set; } = 0;

        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideLayersModel>(deep);
    }
}
