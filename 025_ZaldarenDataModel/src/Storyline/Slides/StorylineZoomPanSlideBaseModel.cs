/*
 * Zoom-pan base slide that adds a panRect bounds element, a ZoomPanTimeModel child and two
 * transition attributes to the storyline slide base. Recording and question bank slides extend it.
 */
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Timeline;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    /// <summary>
    /// Bounds type used only by these slides. It takes the ZoomPanBoundsModel layout, names it
    /// panRect, and sets its own clone type.
    /// </summary>
    [Schema("panRect")]
    public sealed class StorylineZoomPanBoundsModel : ZoomPanBoundsModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineZoomPanBoundsModel>(deep);
        }

    }

    /// <summary>
    /// Defaults: zoomTransDur is 1000 and useNextTrans is true. The two child elements have no
    /// initializer and are reached only through GetElement and SetElement.
    /// </summary>
    [ChildElementInfo(typeof(StorylineZoomPanBoundsModel))]
    [ChildElementInfo(typeof(ZoomPanTimeModel))]
    [Schema("sld")]
    public class StorylineZoomPanSlideBaseModel : StorylineSlideBaseModel
    {
        public StorylineZoomPanBoundsModel ZoomPanBounds
        {
            get => GetElement<StorylineZoomPanBoundsModel>();
            set => SetElement(value);
        }

        public ZoomPanTimeModel ZoomPanTime
        {
            get => GetElement<ZoomPanTimeModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineZoomPanSlideBaseModel>(deep);
        }
        /// <summary>
        /// Attribute: zoomTransDur
        /// </summary>
        [Schema("zoomTransDur")]
        public Int32Value StaticZoomPanBoundsTransitionDuration { get; set; } = 1000;

        /// <summary>
        /// Attribute: useNextTrans
        /// </summary>
        [Schema("useNextTrans")]
        public BooleanValue UseNextSlideZoomPanTransition { get; set; } = true;
    }
}
