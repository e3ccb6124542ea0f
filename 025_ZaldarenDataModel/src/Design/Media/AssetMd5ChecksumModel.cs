/*
 * Carries up to two MD5 checksum texts for an asset, one taken from the stream and one from the
 * source; both children are marked as optional.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Represents the MD5 checksum of an asset.
/// </summary>
[Schema(name: "md5Checksum")]
[ChildElementInfo(elementType: typeof(AssetMd5StreamChecksumModel))]
[ChildElementInfo(elementType: typeof(AssetMd5SourceChecksumModel))]
public sealed class AssetMd5ChecksumModel : ModelCompositeElement
{
    /// <summary>
    /// Optional child, read through FindElement rather than the GetElement used for required
    /// children such as AssetModel.UserState.
    /// </summary>
    [NotRequired]
    public AssetMd5StreamChecksumModel StreamChecksum
    {
        get => this.FindElement<AssetMd5StreamChecksumModel>();
        set => this.SetElement(value);
    }

    [NotRequired]
    public AssetMd5SourceChecksumModel SourceChecksum
    {
        get => this.FindElement<AssetMd5SourceChecksumModel>();
        set => this.SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetMd5ChecksumModel>(deep);
}
