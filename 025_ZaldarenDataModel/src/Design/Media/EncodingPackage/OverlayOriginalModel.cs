/*
 * Keeps an overlay's original location and size as a pair of children, next to the current
 * Location and Size that OverlayModel holds directly.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

[Schema(name: "orig")]
[ChildElementInfo(elementType: typeof(OverlayLocationModel))]
[ChildElementInfo(elementType: typeof(OverlaySizeModel))]
public sealed class OverlayOriginalModel : ModelCompositeElement
{
    /// <summary>
    /// Uses the same point and size types as OverlayModel, so both serialize under loc and sz.
    /// </summary>
    public OverlayLocationModel Location
    {
        get => this.GetElement<OverlayLocationModel>();
        set => this.SetElement(value);
    }

    public OverlaySizeModel Size
    {
        get => this.GetElement<OverlaySizeModel>();
        set => this.SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OverlayOriginalModel>(deep);
}
