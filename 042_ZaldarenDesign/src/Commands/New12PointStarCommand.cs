/*
 * Star-drawing command that sets up the NewStarCommand base with twelve points and its icon. Text
 * and tooltip share one resource string.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands;

public sealed class New12PointStarCommand : NewStarCommand
{
	/// <summary>
	/// With a private constructor, only code inside this class can call new on it.
	/// </summary>
	private New12PointStarCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Star12Point);
		Points = 12;
	}

	public override string Text => Design.Properties.Resources.New12PointStarCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.New12PointStarCommandText;

	protected override string TransactionName => Design.Properties.Resources.New12PointStarCommandTransactionName;
}
