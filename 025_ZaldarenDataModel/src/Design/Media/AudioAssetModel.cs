/*
 * Describes an audio asset: a detailed properties child plus the original file's byte size and
 * modification date, added on top of the media-asset fields.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

using System;
using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents an audio asset element.
/// </summary>
[Schema(name: "audio")]
[ChildElementInfo(elementType: typeof(AudioAssetPropertiesModel))]
public sealed class AudioAssetModel : MediaAssetModel
{
    public AudioAssetPropertiesModel Properties
    {
        get => this.GetElement<AudioAssetPropertiesModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Stored under origBytes, separate from the inherited Size stored under bytes.
    /// </summary>
    [Schema(name: "origBytes")]
    public Int64Value OriginalSize { get; set; } = 0;

    [Schema(name: "origModDT")]
    public DateTimeValue OriginalDateModified { get; set; } = DateTime.MinValue;

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AudioAssetModel>(deep);
}
