/*
 * Defines the seven-sided polygon command. It reuses NewPolygonCommand and sets only its image,
 * its side count and its localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewHeptagonCommand : NewPolygonCommand
	{
		#region constructor
		//*********************************
		// NewHeptagonCommand
		//*********************************
		private NewHeptagonCommand()
		{
			// The constructor is private, so no code outside this class can create an instance
			// with new. Sides is 7 here, against 6 in NewHexagonCommand, and that number is what
			// sets the two commands apart.
			Image = StockResources.GetSharedImage(StockImages.Heptagon);
			Sides = 7;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewHeptagonCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewHeptagonCommandToolTipTitle; }
		}
		#endregion

		#region protected properties
		protected override string TransactionName
		{
			// The undo transaction gets its own resource string, separate from the menu text.
			get { return Zaldaren.Design.Properties.Resources.NewHeptagonCommandTransactionName; }
		}
		#endregion
	}
}
