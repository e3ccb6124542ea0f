/*
 * Point model holding a scrollable control's auto-scroll position, with no members beyond its
 * base.
 */
using Zaldaren.DataModel.SimpleModels;
namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("autoScrollPos")]
public sealed class AutoScrollPositionModel : PointFModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<AutoScrollPositionModel>(deep);
}
