using Zaldaren.DataModel.Drawing;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Buttons;

/// <summary>
/// The pictogram's own theme color, stored as "clr" inside "pict"; an empty color means the
/// pictogram takes the button's text color.
/// </summary>
[Schema("clr")]
public sealed class ButtonPictogramColorModel : ThemeColorModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<ButtonPictogramColorModel>(deep);
}
