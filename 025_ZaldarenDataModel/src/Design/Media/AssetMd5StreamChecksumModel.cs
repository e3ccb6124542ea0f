namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Represents the MD5 checksum of an asset from the stream.
/// </summary>
[Schema(name: "stream")]
public sealed class AssetMd5StreamChecksumModel : ModelLeafTextElement
{
    /// <summary>
    /// Stored as element text under "stream".
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetMd5StreamChecksumModel>(deep);
}
