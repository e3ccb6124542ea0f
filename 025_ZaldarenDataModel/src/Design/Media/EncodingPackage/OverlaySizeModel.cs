namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the size of an overlay video.
/// </summary>
[Schema(name: "sz")]
public sealed class OverlaySizeModel : SizeModel
{
    /// <summary>
    /// Serialized as "sz" in the overlay and its original record.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlaySizeModel>(deep);
}
