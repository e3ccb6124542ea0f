namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Uses the same structure as AssetsModel but serializes under "assetLst".
/// </summary>
[Schema(name: "assetLst")]
public sealed class ThemeAssetsModel : AssetsModel
{
    /// <summary>
    /// Overridden so clones stay ThemeAssetsModel and keep the "assetLst" name.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<ThemeAssetsModel>(deep);
}
