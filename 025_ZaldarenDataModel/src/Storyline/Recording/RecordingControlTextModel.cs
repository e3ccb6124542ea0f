namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The text inside a <see cref="RecordingControlModel"/>.
/// </summary>
[Schema("text")]
public sealed class RecordingControlTextModel : ModelLeafTextElement
{
    /// <summary>
    /// Control caption kept as element text under text.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingControlTextModel>(deep);
    }
}
