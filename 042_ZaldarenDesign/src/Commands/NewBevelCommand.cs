/*
 * Drawing-shape command for bevels. It sets its icon, uses BevelShape as the shape type and
 * selects the Bevel renderer for the NewDrawingShapeCommand base. Its text, tooltip and
 * transaction name come from resources.
 */
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class NewBevelCommand : NewDrawingShapeCommand
{
	internal NewBevelCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Bevel);		
		ShapeType = typeof(BevelShape);
		ShapeRendererType = ShapeRendererType.Bevel;
	}

	public override string Text => Design.Properties.Resources.NewBevelCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.NewBevelCommandToolTipTitle;

	protected override string TransactionName => Design.Properties.Resources.NewBevelCommandTransactionName;
}
