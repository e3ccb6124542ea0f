/*
 * Describes a video asset: an optional encoding package with input, output, overlay, trim, crop
 * and source settings, plus version, original-file and compression fields, on top of the
 * media-asset base.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

using System;
using Zaldaren.DataModel.Design.Media.EncodingPackage;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents a video asset element.
/// </summary>
[Schema(name: "video")]
[ChildElementInfo(elementType: typeof(EncodingPackageModel))]
public sealed class VideoAssetModel : MediaAssetModel
{
    [NotRequired]
    public EncodingPackageModel EncodingPackage
    {
        get => this.GetElement<EncodingPackageModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Defaults to AS3; the Enums. qualifier names the enum type, which shares the property's name.
    /// </summary>
    [Schema(name: "as")]
    public EnumValue<ASVersion> ASVersion { get; set; } = Enums.ASVersion.AS3;

    [Schema(name: "origBytes")]
    public Int64Value OriginalSize { get; set; } = 0;

    [Schema(name: "origModDt")]
    public DateTimeValue OriginalDateModified { get; set; } = DateTime.MinValue;

    [Schema(name: "compressedOnInsert")]
    public BooleanValue CompressedOnInsert { get; set; } = true;

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<VideoAssetModel>(deep);
}
