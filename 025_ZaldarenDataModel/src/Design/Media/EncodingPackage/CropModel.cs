using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents the crop model for an encoding package.
/// </summary>
[Schema(name: "crop")]
[ChildElementInfo(elementType: typeof(CroppingWindowModel))]
public sealed class CropModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets a value indicating whether cropping is enabled.
    /// </summary>
    [Schema(name: "enabled")]
    public BooleanValue IsEnabled { get; set; } = false;

    /// <summary>
    /// Optional; null when no window is stored, and it may be absent even when cropping is enabled.
    /// </summary>
    [NotRequired]
    public CroppingWindowModel CroppingWindow
    {
        // FindElement returns null instead of requiring the child.
        get => this.FindElement<CroppingWindowModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Deep clone copies the window and both of its corner points.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<CropModel>(deep);
}
