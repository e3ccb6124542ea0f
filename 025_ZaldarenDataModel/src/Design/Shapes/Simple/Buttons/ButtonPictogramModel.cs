/*
 * Composite element describing a button's pictogram: which pictogram, its alignment, and a color
 * child. ButtonShapeModel reads the Pictogram value here when deciding which manifest features to
 * declare.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
[ChildElementInfo(typeof(ButtonPictogramColorModel))]
[Schema("pict")]
public sealed class ButtonPictogramModel : ModelCompositeElement
{
    /// <summary>
    /// Color child, declared via ChildElementInfo and accessed by type through the base helpers.
    /// </summary>
    public ButtonPictogramColorModel Color
    {
        get => GetElement<ButtonPictogramColorModel>();
        set => SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep) => CloneModel<ButtonPictogramModel>(deep);
    /// <summary>
    /// Val
    /// </summary>
    [Schema("val")]
    public EnumValue<Pictogram> Pictogram { get; set; } = Enums.Pictogram.Default;
    /// <summary>
    /// Align
    /// </summary>
    [Schema("align")]
    public EnumValue<PictogramAlign> Align { get; set; } = PictogramAlign.Default;
}
