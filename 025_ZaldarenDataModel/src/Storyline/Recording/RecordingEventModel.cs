using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Windows.Forms;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// A <see cref="RecordingEventModel"/> in a Recording.
/// </summary>
[ChildElementInfo(typeof(RecordingCaretLocationModel))]
[ChildElementInfo(typeof(RecordingCursorPositionModel))]
[ChildElementInfo(typeof(RecordingControlModel))]
[ChildElementInfo(typeof(RecordingKeyStrokeModel))]
[ChildElementInfo(typeof(RecordingMouseTravelModel))]
[ChildElementInfo(typeof(RecordingRectangleModel))]
[Schema("evt")]
public sealed class RecordingEventModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    /// <value>The index.</value>
    [Schema("idx")]
    public Int32Value Index { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [Schema("name")]
    public StringValue Name { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the marker identifier.
    /// </summary>
    /// <value>The marker identifier.</value>
    [Schema("markerId")]
    public Int32Value MarkerId { get; set; }

    /// <summary>
    /// Gets or sets the datetime of the event.
    /// </summary>
    /// <value>The event time.</value>
    [Schema("eventTm")]
    public DateTimeValue EventTime { get; set; }

    /// <summary>
    /// Gets or sets the handle.
    /// </summary>
    /// <value>The handle.</value>
    [Schema("hwnd")]
    public Int32Value Handle { get; set; }

    /// <summary>
    /// Gets or sets the type of the event.
    /// </summary>
    /// <value>The type of the event.</value>
    [Schema("evtType")]
    public Int32Value EventType { get; set; }

    /// <summary>
    /// Gets or sets the role.
    /// </summary>
    /// <value>The role.</value>
    [Schema("role")]
    public Int32Value Role { get; set; }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    /// <value>The state.</value>
    [Schema("state")]
    public Int32Value State { get; set; }

    /// <summary>
    /// Gets or sets the wheel delta.
    /// </summary>
    /// <value>The wheel delta.</value>
    [Schema("whl")]
    public Int32Value WheelDelta { get; set; }

    /// <summary>
    /// Gets or sets the caret location of the datapoint event.
    /// </summary>
    /// <value>The caret location.</value>
    public RecordingCaretLocationModel CaretLocation
    {
        get => GetElement<RecordingCaretLocationModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the cursor <see cref="RecordingCursorPositionModel"/>.
    /// </summary>
    /// <value>The cursor position.</value>
    public RecordingCursorPositionModel CursorPosition
    {
        get => GetElement<RecordingCursorPositionModel>();
        set => SetElement(value);
    }


    /// <summary>
    /// Gets or sets the <see cref="RecordingControlModel"/>.
    /// </summary>
    /// <value>The control.</value>
    public RecordingControlModel Control
    {
        get => GetElement<RecordingControlModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the <see cref="RecordingKeyStrokeModel"/>.
    /// </summary>
    /// <value>The key stroke.</value>
    [NotRequired]
    public RecordingKeyStrokeModel KeyStroke
    {
        // Marked NotRequired but read with GetElement, unlike the FindElement getters elsewhere.
        get => GetElement<RecordingKeyStrokeModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the mouse <see cref="RecordingMouseTravelModel"/>.
    /// </summary>
    /// <value>The mouse travel.</value>
    public RecordingMouseTravelModel MouseTravel
    {
        get => GetElement<RecordingMouseTravelModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Gets or sets the bounds <see cref="RecordingRectangleModel"/>.
    /// </summary>
    /// <value>The bounds.</value>
    public RecordingRectangleModel Bounds
    {
        get => GetElement<RecordingRectangleModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// A deep clone copies the caret, cursor, control, keystroke, mouse travel and bounds children.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingEventModel>(deep);
    }
}
