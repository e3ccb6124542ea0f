namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the lower right point of a cropping window.
/// </summary>
[Schema(name: "lowerRight")]
public sealed class CroppingWindowLowerRightModel : PointModel
{
    /// <summary>
    /// Serialized as "lowerRight" inside the crop window.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<CroppingWindowLowerRightModel>(deep);
}
