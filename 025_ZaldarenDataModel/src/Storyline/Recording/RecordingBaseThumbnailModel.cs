namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// The thumbnail inside the <see cref="RecordingModel.Thumbnail"/> property.
/// </summary>
[Schema("thumbnail")]
public sealed class RecordingBaseThumbnailModel : ModelImageElement
{
    /// <summary>
    /// Image element that RecordingBaseModel leaves out of file writes and restores from a separate
    /// media part.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingBaseThumbnailModel>(deep);
    }
}
