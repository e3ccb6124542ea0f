/*
 * Holds the time layer contexts for one item. It lists ten context types it accepts as children
 * and a Version number that starts at 0.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    /// <summary>
    /// Each context subtype is declared here on its own, so a new TimeLayerContextModel subclass
    /// that is not added to this list is not declared as an accepted child.
    /// </summary>
    [Schema("tmCtxLst")]
    [ChildElementInfo(typeof(TimeLayerContextModel))]
    [ChildElementInfo(typeof(TextBoxTimeLayerContextModel))]
    [ChildElementInfo(typeof(Storyline.Timeline.ActionSubFrameTimeLayerContextModel))]
    [ChildElementInfo(typeof(Storyline.Timeline.FlashbackVideoTimeLayerContextModel))]
    [ChildElementInfo(typeof(Storyline.Timeline.MouseCursorTimeLayerContextModel))]
    [ChildElementInfo(typeof(Storyline.Timeline.ZoomPanTimeLayerContextModel))]
    [ChildElementInfo(typeof(FixedDurationTimeLayerContextModel))]
    [ChildElementInfo(typeof(ParagraphTimeLayerContextModel))]
    [ChildElementInfo(typeof(SoundTimeLayerContextModel))]
    [ChildElementInfo(typeof(VideoTimeLayerContextModel))]
    public sealed class TimeLayerContextListModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TimeLayerContextListModel>(deep);
        }

        [Schema("version")]
        public Int32Value Version { get; set; } = 0;
    }
}
