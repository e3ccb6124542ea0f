/*
 * Star-drawing command that sets up the NewStarCommand base with six points and its icon. Text and
 * tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New6PointStarCommand : NewStarCommand
{
	/// <summary>
	/// Only code inside this class can construct it, because the constructor is private.
	/// </summary>
	private New6PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star6Point);
		Points = 6;
	}

	public override string Text => Design.Properties.Resources.New6PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New6PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New6PointStarCommandTransactionName;
}
