/*
 * Panel shape, schema name dragDropPnl, adding an AllowDrop flag that defaults to true; scroll
 * settings come from the panel base.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("dragDropPnl")]
public class DragDropPanelShapeModel : PanelShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<DragDropPanelShapeModel>(deep);
    /// <summary>
    /// AllowDrop
    /// </summary>
    [Schema("allowDrop")]
    public BooleanValue AllowDrop { get; set; } = true;
}
