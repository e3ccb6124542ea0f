using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The cursor info inside a <see cref="RecordingFrameModel"/>.
/// </summary>
[Schema("recCurInfo")]
[ChildElementInfo(typeof(RecordingCursorInfoLocationModel))]
public sealed class RecordingCursorInfoModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the cursorId of the selected <see cref="CursorModel"/>.
    /// </summary>
    /// <value>The cursor id.</value>
    [Schema("curId")]
    public GuidValue CursorId { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="RecordingCursorInfoLocationModel"/>.
    /// </summary>
    /// <value>The location.</value>
    public RecordingCursorInfoLocationModel Location
    {
        // Location is required; CursorId refers to a cursor by GUID rather than holding the cursor
        // itself.
        get => GetElement<RecordingCursorInfoLocationModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Cursor info for one frame; a deep clone copies the location point.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingCursorInfoModel>(deep);
    }
}
