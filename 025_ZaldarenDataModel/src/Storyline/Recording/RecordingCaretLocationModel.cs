using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The caret locaton of the current <see cref="RecordingEventModel"/>.
/// </summary>
[Schema("caretLoc")]
public sealed class RecordingCaretLocationModel : RectangleModel
{
    /// <summary>
    /// Caret rectangle for one event; its schema name caretLoc keeps it apart from the other
    /// rectangles.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingCaretLocationModel>(deep);
    }
}
