/*
 * Merge variant that keeps only the area shared by the selected shapes, using the Intersect
 * geometry mode under the Intersect action. Its icon is the same stock image as the general
 * merge-shapes command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple;
using System.Windows.Media;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesIntersectCommand : RibbonMergeShapesBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesIntersectCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesIntersectCommandToolTip;

    protected override GeometryCombineMode CombineMode => GeometryCombineMode.Intersect;

    protected override MergeShapeAction MergeAction => MergeShapeAction.Intersect;

    public RibbonMergeShapesIntersectCommand() => 
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.MergeShapesCommandImage);
}
