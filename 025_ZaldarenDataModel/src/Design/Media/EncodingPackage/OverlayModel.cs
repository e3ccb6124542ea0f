using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents an overlay model for an encoding package.
/// </summary>
[Schema(name: "overlay")]
[ChildElementInfo(elementType: typeof(OverlayFileLocationModel))]
[ChildElementInfo(elementType: typeof(OverlayLocationModel))]
[ChildElementInfo(elementType: typeof(OverlaySizeModel))]
[ChildElementInfo(elementType: typeof(OverlayMinSizeModel))]
[ChildElementInfo(elementType: typeof(OverlayOriginalModel))]
public sealed class OverlayModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the file location of the overlay.
    /// </summary>
    public OverlayFileLocationModel FileLocation
    {
        // Required overlay file path.
        get => this.GetElement<OverlayFileLocationModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the location of the overlay.
    /// </summary>
    public OverlayLocationModel Location
    {
        // Current overlay position.
        get => this.GetElement<OverlayLocationModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the size of the overlay.
    /// </summary>
    public OverlaySizeModel Size
    {
        // Current overlay size.
        get => this.GetElement<OverlaySizeModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the minimum size of the overlay.
    /// </summary>
    public OverlayMinSizeModel MinSize
    {
        // Lower bound for the overlay size.
        get => this.GetElement<OverlayMinSizeModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the original overlay.
    /// </summary>
    public OverlayOriginalModel Original
    {
        // Position and size recorded separately from the current ones.
        get => this.GetElement<OverlayOriginalModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the alpha value of the overlay.
    /// </summary>
    [Schema(name: "alpha")]
    public SingleValue Alpha { get; set; } = 100.0f;

    /// <summary>
    /// Deep clone copies all five overlay children.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlayModel>(deep);
}
