using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// THe cursor locationof the <see cref="RecordingCursorInfoModel"/>.
/// </summary>
[Schema("loc")]
public sealed class RecordingCursorInfoLocationModel : PointModel
{
    /// <summary>
    /// A point, not a rectangle, though it shares the loc schema name with the control location.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingCursorInfoLocationModel>(deep);
    }
}
