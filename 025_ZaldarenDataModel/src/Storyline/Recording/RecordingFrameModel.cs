using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// an individual frame for a recording
/// </summary>
[Schema("frame")]
[ChildElementInfo(typeof(RecordingCursorInfoModel))]
public sealed class RecordingFrameModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    /// <value>The index.</value>
    [Schema("idx")]
    public Int32Value Index { get; set; }



    /// <summary>
    /// Gets or sets the <see cref="RecordingCursorInfoModel"/>.
    /// </summary>
    /// <value>The cursor information.</value>
    public RecordingCursorInfoModel CursorInfo
    {
        // CursorInfo is required; Index is stored explicitly rather than taken from the frame's
        // position.
        get => GetElement<RecordingCursorInfoModel>();
        set => SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingFrameModel>(deep);
    }
}
