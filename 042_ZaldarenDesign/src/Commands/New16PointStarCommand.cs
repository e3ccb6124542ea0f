/*
 * Star-drawing command that sets up the NewStarCommand base with sixteen points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New16PointStarCommand : NewStarCommand
{
	/// <summary>
	/// This private constructor blocks construction with new from any other type.
	/// </summary>
	private New16PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star16Point);
		Points = 16;
	}

	public override string Text => Design.Properties.Resources.New16PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New16PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New16PointStarCommandTransactionName;
}
