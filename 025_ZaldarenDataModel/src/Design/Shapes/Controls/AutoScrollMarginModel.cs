/*
 * Size model for a scrollable control's auto-scroll margin, defaulting to zero width and a height
 * of 10.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes.Controls;

[Schema("autoScrollMrgn")]
public sealed class AutoScrollMarginModel : SizeFModel
{
    public AutoScrollMarginModel()
    {
        Width = 0f;
        Height = 10f;
    }

    protected override ModelElement CloneModel(bool deep) => CloneModel<AutoScrollMarginModel>(deep);
}
