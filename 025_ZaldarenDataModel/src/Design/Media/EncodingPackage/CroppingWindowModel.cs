/*
 * Defines a crop rectangle by two point children, the upper-left and lower-right corners, and
 * serves as the optional window of CropModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

[Schema(name: "window")]
[ChildElementInfo(elementType: typeof(CroppingWindowUpperLeftModel))]
[ChildElementInfo(elementType: typeof(CroppingWindowLowerRightModel))]
public sealed class CroppingWindowModel : ModelCompositeElement
{
    /// <summary>
    /// Both corners are read with GetElement, so neither is marked as optional here.
    /// </summary>
    public CroppingWindowUpperLeftModel UpperLeft
    {
        get => this.GetElement<CroppingWindowUpperLeftModel>();
        set => this.SetElement(value);
    }

    public CroppingWindowLowerRightModel LowerRight
    {
        get => this.GetElement<CroppingWindowLowerRightModel>();
        set => this.SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<CroppingWindowModel>(deep);
}
