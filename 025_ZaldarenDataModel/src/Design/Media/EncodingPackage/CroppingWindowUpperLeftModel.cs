namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the upper left point of a cropping window.
/// </summary>
[Schema(name: "upperLeft")]
public sealed class CroppingWindowUpperLeftModel : PointModel
{
    /// <summary>
    /// Serialized as "upperLeft" inside the crop window.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<CroppingWindowUpperLeftModel>(deep);
}
