namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Represents the MD5 checksum of an asset from the source location.
/// </summary>
[Schema(name: "source")]
public sealed class AssetMd5SourceChecksumModel : ModelLeafTextElement
{
    /// <summary>
    /// Stored as element text under "source", which is separate from the asset's "source"
    /// attribute.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetMd5SourceChecksumModel>(deep);
}
