/*
 * Star-drawing command that sets up the NewStarCommand base with eight points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New8PointStarCommand : NewStarCommand
{
	/// <summary>
	/// A private constructor means new can only be called from within this class.
	/// </summary>
	private New8PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star8Point);
		Points = 8;
	}

	public override string Text => Design.Properties.Resources.New8PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New8PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New8PointStarCommandTransactionName;
}
