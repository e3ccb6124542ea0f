/*
 * Button shape variant, schema name btnPh, that adds a placeholder-defaults child while inheriting
 * the button's style, pictogram and manifest logic.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Buttons;

[ChildElementInfo(typeof(PlaceholderDefaultsModel))]
[Schema("btnPh")]
public sealed class ButtonPlaceholderShapeModel : ButtonShapeModel
{
    public PlaceholderDefaultsModel Defaults
    {
        get => GetElement<PlaceholderDefaultsModel>();
        set => SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep) => CloneModel<ButtonPlaceholderShapeModel>(deep);
}
