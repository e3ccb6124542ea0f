/*
 * Star-drawing command that sets up the NewStarCommand base with five points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New5PointStarCommand : NewStarCommand
{
	/// <summary>
	/// This constructor is private, so it cannot be called with new from outside this class.
	/// </summary>
	private New5PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star5Point);
		Points = 5;
	}

	public override string Text => Design.Properties.Resources.New5PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New5PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New5PointStarCommandTransactionName;
}
