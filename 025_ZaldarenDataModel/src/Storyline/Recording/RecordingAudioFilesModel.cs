/*
 * Declares the "audioLst" container, whose listed child type is RecordingAudioFileModel; it
 * defines no properties of its own.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording audio files container model class.
/// </summary>
[Schema("audioLst")]
[ChildElementInfo(typeof(RecordingAudioFileModel))]
public sealed class RecordingAudioFilesModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<RecordingAudioFilesModel>(deep);
    }
}
