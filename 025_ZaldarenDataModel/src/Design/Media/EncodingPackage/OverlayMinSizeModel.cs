namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the minimum size of the overlay.
/// </summary>
[Schema(name: "minSz")]
public sealed class OverlayMinSizeModel : SizeModel
{
    /// <summary>
    /// Serialized as "minSz" inside the overlay.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlayMinSizeModel>(deep);
}
