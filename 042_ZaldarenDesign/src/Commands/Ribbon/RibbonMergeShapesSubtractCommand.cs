/*
 * Merge variant that removes the later shapes from the first, using the Exclude geometry mode
 * under the Subtract action. It also supplies its own list of shapes to merge.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesSubtractCommand : RibbonMergeShapesBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesSubtractCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesSubtractCommandToolTip;

    protected override GeometryCombineMode CombineMode => GeometryCombineMode.Exclude;

    protected override MergeShapeAction MergeAction => MergeShapeAction.Subtract;

    public RibbonMergeShapesSubtractCommand() => 
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.MergeShapesSubtractCommandImage);

    /// <summary>
    /// Returns every shape that GetShapes yields, in the same order, copied into a new list.
    /// </summary>
    protected override IList<IShape> GetShapesToMerge() => 
        GetShapes().ToList();
}
