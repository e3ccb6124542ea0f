/*
 * Models the action part of an action sub-frame: an action element with an optional media list of
 * guid leaves, a recording rectangle and pause attributes. The media list holds
 * ActionSubFrameActionMediaTriggerModel children, and each of them wraps a single GuidValue. The
 * rectangle reuses the RectangleModel layout under the rect name. The action's properties read and
 * write their children through the generic GetElement and SetElement, using the child's type.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes
{
    [Schema("g")]
    public sealed class ActionSubFrameActionMediaTriggerModel : ModelLeafValueElement<GuidValue>
    {
        /// <summary>
        /// Each class here overrides CloneModel with its own type argument. A class that left it
        /// out would inherit its parent's override, which names the parent type instead.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameActionMediaTriggerModel>(deep);
        }
    }

    [ChildElementInfo(typeof(ActionSubFrameActionMediaTriggerModel))]
    [Schema("media")]
    public sealed class ActionSubFrameActionMediaTriggersModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameActionMediaTriggersModel>(deep);
        }

    }

    /// <summary>
    /// A new action starts with UsesPauseFrame false and PauseFrame 0. This class has no
    /// constructor that creates the media or rect children, so they exist only once something sets
    /// or loads them.
    /// </summary>
    [ChildElementInfo(typeof(ActionSubFrameActionMediaTriggersModel))]
    [ChildElementInfo(typeof(ActionSubFrameRecordingRectangleModel))]
    [Schema("action")]
    public sealed class ActionSubFrameActionModel : ModelCompositeElement
    {
        /// <summary>
        /// Element: media
        /// </summary>
        public  ActionSubFrameActionMediaTriggersModel MediaTriggers
        {
            get => GetElement<ActionSubFrameActionMediaTriggersModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Element: rect
        /// </summary>
        public  ActionSubFrameRecordingRectangleModel RecordingRectangle
        {
            get => GetElement<ActionSubFrameRecordingRectangleModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameActionModel>(deep);
        }

        /// <summary>
        /// Attribute: usePause
        /// </summary>
        [Schema("usePause")]
        public BooleanValue UsesPauseFrame { get; set; } = false;

        /// <summary>
        /// Attribute: pauseFrame
        /// </summary>
        [Schema("pauseFrame")]
        public Int32Value PauseFrame { get; set; } = 0;

    }

    [Schema("rect")]
    public sealed class ActionSubFrameRecordingRectangleModel : SimpleModels.RectangleModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameRecordingRectangleModel>(deep);
        }
    }
}
