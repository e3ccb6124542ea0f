/*
 * Star-drawing command that sets up the shared NewStarCommand base with ten points and its icon.
 * Text and tooltip use the same resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New10PointStarCommand : NewStarCommand
{
	/// <summary>
	/// The constructor is private, so no other type can create an instance with new.
	/// </summary>
	private New10PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star10Point);
		Points = 10;
	}

	public override string Text => Design.Properties.Resources.New10PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New10PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New10PointStarCommandTransactionName;
}
