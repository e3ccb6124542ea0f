/*
 * Drawing-shape command for block arcs. It sets its icon, uses BlockArcShape as the shape type and
 * selects the BlockArc renderer for the NewDrawingShapeCommand base. Its text, tooltip and
 * transaction name come from resources.
 */
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class NewBlockArcCommand : NewDrawingShapeCommand
{
	internal NewBlockArcCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.BlockArc);		
		ShapeType = typeof(BlockArcShape);
		ShapeRendererType = ShapeRendererType.BlockArc;
	}

	public override string Text => Design.Properties.Resources.NewBlockArcCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.NewBlockArcCommandToolTipTitle;

	protected override string TransactionName => Design.Properties.Resources.NewBlockArcCommandTransactionName;
}
