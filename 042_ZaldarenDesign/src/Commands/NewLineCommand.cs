/*
 * Defines the command that inserts a straight line shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and sets the image, the shape class and the localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLineCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCommand
		//*********************************
		internal NewLineCommand()
		{
			Image = Resources.StockResources.GetSharedImage(StockImages.LineShape);

			// Only ShapeType is assigned here. Unlike the other drawing-shape commands in this
			// set, this constructor does not set ShapeRendererType, so that member keeps whatever
			// value it already has.
			ShapeType = typeof(LineShape);
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCommandToolTipTitle; }
		}
		#endregion

		#region protected properties
		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string.
			get { return Zaldaren.Design.Properties.Resources.NewLineCommandTransactionName; }
		}
		#endregion
	}
}
