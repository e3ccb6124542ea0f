using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The cursor location for a <see cref="RecordingEventModel"/>.
/// </summary>
[Schema("curPos")]
public sealed class RecordingCursorPositionModel : PointModel
{
    /// <summary>
    /// The cursor point for one event, stored under curPos.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingCursorPositionModel>(deep);
    }
}
