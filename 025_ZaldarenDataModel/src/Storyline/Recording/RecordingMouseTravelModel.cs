using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The mouse track location inside a <see cref="RecordingEventModel"/>.
/// </summary>
[Schema("mouseTrvl")]
public sealed class RecordingMouseTravelModel : SizeModel
{
    /// <summary>
    /// Mouse movement for an event, stored as a size, not a point.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingMouseTravelModel>(deep);
    }
}
