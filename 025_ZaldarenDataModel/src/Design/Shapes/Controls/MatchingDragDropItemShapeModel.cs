/*
 * Plain shape, not a button-base one, registered as matchDragDropItem, with an edit flag that
 * defaults to false.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("matchDragDropItem")]
public sealed class MatchingDragDropItemShapeModel : ShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<MatchingDragDropItemShapeModel>(deep);

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("edit")]
    public BooleanValue IsEditable { get; set; } = false;
}
