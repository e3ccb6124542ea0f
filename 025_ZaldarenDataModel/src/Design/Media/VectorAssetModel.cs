namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Represents a vector asset element.
/// </summary>
[Schema(name: "svgasset")]
public sealed class VectorAssetModel : AssetModel
{
    /// <summary>
    /// Adds no fields; the separate type exists to serialize as "svgasset".
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<VectorAssetModel>(deep);
}
