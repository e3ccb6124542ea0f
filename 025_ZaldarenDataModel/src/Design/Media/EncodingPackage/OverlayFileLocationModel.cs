namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

/// <summary>
/// Represents the overlay file location model.
/// </summary>
[Schema(name: "file")]
public sealed class OverlayFileLocationModel : ModelLeafTextElement
{
    /// <summary>
    /// Serialized as "file" inside the overlay.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlayFileLocationModel>(deep);
}
