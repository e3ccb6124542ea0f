/*
 * Defines the command that inserts a multiplication sign from the equation shapes. It inherits its
 * drawing behaviour from NewDrawingShapeCommand and supplies only the image, the shape class, the
 * renderer kind and the localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewMultiplyCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewMultiplyCommand
		//*********************************
		internal NewMultiplyCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the MultiplyShape
			// class as a Type, and ShapeRendererType.Multiply is its matching renderer kind.
			Image = Resources.StockResources.GetSharedImage(StockImages.MultiplyShape);

			ShapeType = typeof(MultiplyShape);
			ShapeRendererType = ShapeRendererType.Multiply;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewMultiplyCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewMultiplyCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string.
			get { return Zaldaren.Design.Properties.Resources.NewMultiplyCommandTransactionName; }
		}
	}
}
