/*
 * Button-base shape registered as matchDragItem, adding only an editable flag (schema name edit)
 * that starts false.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("matchDragItem")]
public sealed class MatchingDDDragItemShapeModel : ButtonBaseShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<MatchingDDDragItemShapeModel>(deep);

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("edit")]
    public BooleanValue IsEditable { get; set; } = false;
}
