using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The recording rectangle for a <see cref="RecordingModel"/>.
/// </summary>
[Schema("recRect")]
public sealed class RecordingRectangleModel : RectangleModel
{
    /// <summary>
    /// Outer bounds rectangle, used by recordings and by events.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingRectangleModel>(deep);
    }
}
