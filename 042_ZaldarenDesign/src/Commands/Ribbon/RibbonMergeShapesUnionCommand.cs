/*
 * Merge variant that joins the selected shapes into one outline, using the Union geometry mode
 * under the Union action. The base merge command does the actual work.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple;
using System.Windows.Media;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesUnionCommand : RibbonMergeShapesBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesUnionCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesUnionCommandToolTip;

    protected override GeometryCombineMode CombineMode => GeometryCombineMode.Union;

    protected override MergeShapeAction MergeAction => MergeShapeAction.Union;

    public RibbonMergeShapesUnionCommand() => 
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.MergeShapesUnionCommandImage);
}
