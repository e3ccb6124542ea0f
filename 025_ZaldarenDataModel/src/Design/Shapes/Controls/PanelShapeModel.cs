/*
 * Scrollable control shape registered as pnl, adding a horizontal-scroll flag that is off by
 * default.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("pnl")]
public class PanelShapeModel : ScrollableControlShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<PanelShapeModel>(deep);

    /// <summary>
    /// HScroll
    /// </summary>
    [Schema("hScroll")]
    public BooleanValue HScroll { get; set; } = false;
}
