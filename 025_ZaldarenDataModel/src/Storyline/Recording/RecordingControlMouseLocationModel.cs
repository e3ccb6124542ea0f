using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The location of the mouse inside a <see cref="RecordingControlModel"/>.
/// </summary>
[Schema("locMouse")]
public sealed class RecordingControlMouseLocationModel : RectangleModel
{
    /// <summary>
    /// Mouse position within the control, stored as a rectangle under locMouse.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingControlMouseLocationModel>(deep);
    }
}
