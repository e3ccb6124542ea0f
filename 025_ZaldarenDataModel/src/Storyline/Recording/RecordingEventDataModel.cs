using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording event data for a <see cref="RecordingModel"/>.
/// </summary>
[ChildElementInfo(typeof(RecordingEventsModel))]
[Schema("eventData")]
public sealed class RecordingEventDataModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the <see cref="RecordingEventsModel"/>.
    /// </summary>
    /// <value>The events.</value>
    public RecordingEventsModel Events
    {
        // FrameHandle and ControlsHandle default to -1 when no handle is set.
        get => GetElement<RecordingEventsModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the frame handle.
    /// </summary>
    /// <value>The frame handle.</value>
    [Schema("frameHwnd")]
    public Int32Value FrameHandle { get; set; } = -1;

    /// <summary>
    /// Gets or sets the control handle.
    /// </summary>
    /// <value>The control handle.</value>
    [Schema("ctrlsHwnd")]
    public Int32Value ControlsHandle { get; set; } = -1;

    public RecordingEventDataModel()
    {
    }

    public RecordingEventDataModel(XElement element) : base(element)
    {
    }

    /// <summary>
    /// A deep clone copies the events list along with both handle values.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingEventDataModel>(deep);
    }
}
