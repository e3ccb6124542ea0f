/*
 * Defines the six-sided polygon command. It reuses NewPolygonCommand and sets only its image, its
 * side count and its localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewHexagonCommand : NewPolygonCommand
	{
		#region constructor
		//*********************************
		// NewHexagonCommand
		//*********************************
		private NewHexagonCommand()
		{
			// The constructor is private, so outside code can't create an instance with new. Sides
			// is 6 here, against 7 in NewHeptagonCommand, and that number distinguishes the two.
			Image = StockResources.GetSharedImage(StockImages.Hexagon);
			Sides = 6;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewHexagonCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewHexagonCommandToolTipTitle; }
		}
		#endregion

		#region protected properties
		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string.
			get { return Zaldaren.Design.Properties.Resources.NewHexagonCommandTransactionName; }
		}
		#endregion
	}
}
