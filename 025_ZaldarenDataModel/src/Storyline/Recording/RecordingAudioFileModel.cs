namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The audio file inside a Recording model class.
/// </summary>
[Schema("file")]
public sealed class RecordingAudioFileModel : ModelLeafTextElement
{
    /// <summary>
    /// The element text holds the file entry, and a clone carries it along.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingAudioFileModel>(deep);
    }
}
