namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the overlay location model.
/// </summary>
[Schema(name: "loc")]
public sealed class OverlayLocationModel : PointModel
{
    /// <summary>
    /// Serialized as "loc"; it is reused in both the overlay and its original record.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlayLocationModel>(deep);
}
