namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// A reference to a embedded <see cref="RecordingModel"/>.
/// </summary>
[Schema("embedRef")]
public sealed class RecordingEmbedRefModel : ModelLeafTextElement
{
    /// <summary>
    /// Its text decides in RecordingBaseModel.ReadXElement whether a thumbnail is loaded.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingEmbedRefModel>(deep);
    }
}
