/*
 * Star-drawing command that sets up the NewStarCommand base with thirty-two points and its icon.
 * Text and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New32PointStarCommand : NewStarCommand
{
	/// <summary>
	/// Because this constructor is private, no other type can instantiate the class with new.
	/// </summary>
	private New32PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star32Point);
		Points = 32;
	}

	public override string Text => Design.Properties.Resources.New32PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New32PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New32PointStarCommandTransactionName;
}
