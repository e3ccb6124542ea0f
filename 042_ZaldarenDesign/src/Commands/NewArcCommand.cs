/*
 * Drawing-shape command for arcs. It sets its icon, names ArcShape as the shape type and selects
 * the Arc renderer for the NewDrawingShapeCommand base. Its text, tooltip and transaction name
 * come from resources.
 */
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class NewArcCommand : NewDrawingShapeCommand
{
	internal NewArcCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Arc);		
		ShapeType = typeof(ArcShape);
		ShapeRendererType = ShapeRendererType.Arc;
	}

	public override string Text => Design.Properties.Resources.NewArcCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.NewArcCommandToolTipTitle;

	protected override string TransactionName => Design.Properties.Resources.NewArcCommandTransactionName;
}
