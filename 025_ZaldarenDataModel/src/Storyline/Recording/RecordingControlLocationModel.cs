using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The location of the control inside a <see cref="RecordingControlModel"/>.
/// </summary>
[Schema("loc")]
public sealed class RecordingControlLocationModel : RectangleModel
{
    /// <summary>
    /// Shares the schema name loc with the cursor info location; the parent element tells the two
    /// apart.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingControlLocationModel>(deep);
    }
}
