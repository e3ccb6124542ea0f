/*
 * Drawing-shape command for arrows. It sets its icon and ArrowShape as the shape type, and takes
 * its texts and transaction name from resources.
 */
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class NewArrowCommand : NewDrawingShapeCommand
{
	internal NewArrowCommand()
	{
        Image = StockResources.GetSharedImage(StockImages.Arrow);		
		// Unlike the arc or bevel commands, no ShapeRendererType is assigned here, so the renderer
		// type stays at whatever the base sets.
		ShapeType = typeof(ArrowShape);
    }

	public override string Text => Design.Properties.Resources.NewArrowCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.NewArrowCommandToolTipTitle;

	protected override string TransactionName => Design.Properties.Resources.NewArrowCommandTransactionName;
}
