using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Container for <see cref="RecordingModel"/>.
/// </summary>
[Schema("recLst")]
[ChildElementInfo(typeof(RecordingModel))]
public sealed class RecordingsModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the selected <see cref="RecordingModel.RecordingGuid"/>.
    /// </summary>
    /// <value>The selected recording identifier.</value>
    [Schema("selRecId")]
    public GuidValue SelectedRecordingId { get; set; }

    /// <summary>
    /// SelectedRecordingId matches a child's RecordingGuid; nothing here checks that such a child
    /// exists.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingsModel>(deep);
    }
}
