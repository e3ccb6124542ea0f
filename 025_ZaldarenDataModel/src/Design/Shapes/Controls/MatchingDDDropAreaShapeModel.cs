/*
 * Button-base shape registered as matchDropArea; like matchDragItem it adds just an edit flag,
 * false by default.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("matchDropArea")]
public sealed class MatchingDDDropAreaShapeModel : ButtonBaseShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<MatchingDDDropAreaShapeModel>(deep);

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("edit")]
    public BooleanValue IsEditable { get; set; } = false;
}
