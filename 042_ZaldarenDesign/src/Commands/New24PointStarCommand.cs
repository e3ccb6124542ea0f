/*
 * Star-drawing command that sets up the NewStarCommand base with twenty-four points and its icon.
 * Text and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New24PointStarCommand : NewStarCommand
{
	/// <summary>
	/// The constructor is private, so other types cannot construct this class with new.
	/// </summary>
	private New24PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star24Point);
		Points = 24;
	}

	public override string Text => Design.Properties.Resources.New24PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New24PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New24PointStarCommandTransactionName;
}
