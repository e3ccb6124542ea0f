/*
 * Merge variant that combines shapes with the Xor geometry mode under the Exclude action. The base
 * merge command does the work, using the mode and action given here.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple;
using System.Windows.Media;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesExcludeCommand : RibbonMergeShapesBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesExcludeCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesExcludeCommandToolTip;

    /// <summary>
    /// Xor keeps the areas that belong to one of a pair of geometries but not both, so the region
    /// where they overlap is cut away.
    /// </summary>
    protected override GeometryCombineMode CombineMode => GeometryCombineMode.Xor;

    protected override MergeShapeAction MergeAction => MergeShapeAction.Exclude;

    public RibbonMergeShapesExcludeCommand() => 
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.MergeShapesExcludeCommandImage);
}
