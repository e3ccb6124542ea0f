/*
 * Defines the command that inserts an L-shaped figure. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and supplies only the image, the shape class, the renderer kind and the
 * localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLShapeCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLShapeCommand
		//*********************************
		internal NewLShapeCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the LShape class as
			// a Type, and ShapeRendererType.L is its matching renderer kind.
			Image = Resources.StockResources.GetSharedImage(StockImages.LShape);

			ShapeType = typeof(LShape);
			ShapeRendererType = ShapeRendererType.L;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLShapeCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewLShapeCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from a separate resource, not from Text.
			get { return Zaldaren.Design.Properties.Resources.NewLShapeCommandTransactionName; }
		}
	}
}
