/*
 * Star-drawing command that sets up the NewStarCommand base with four points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New4PointStarCommand : NewStarCommand
{
	/// <summary>
	/// The private constructor keeps other types from creating instances with new.
	/// </summary>
	private New4PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star4Point);
		Points = 4;
	}

	public override string Text => Design.Properties.Resources.New4PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New4PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New4PointStarCommandTransactionName;
}
