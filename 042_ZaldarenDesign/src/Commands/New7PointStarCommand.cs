/*
 * Star-drawing command that sets up the NewStarCommand base with seven points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New7PointStarCommand : NewStarCommand
{
	/// <summary>
	/// With the constructor private, no other type can create this command with new.
	/// </summary>
	private New7PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star7Point);
		Points = 7;
	}

	public override string Text => Design.Properties.Resources.New7PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New7PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New7PointStarCommandTransactionName;
}
