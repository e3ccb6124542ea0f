/*
 * Defines the command that inserts a minus sign from the equation shapes. It inherits its drawing
 * behaviour from NewDrawingShapeCommand and supplies only the image, the shape class, the renderer
 * kind and the localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewMinusCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewMinusCommand
		//*********************************
		internal NewMinusCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the MinusShape class
			// as a Type, and ShapeRendererType.Minus is its matching renderer kind.
			Image = Resources.StockResources.GetSharedImage(StockImages.MinusShape);

			ShapeType = typeof(MinusShape);
			ShapeRendererType = ShapeRendererType.Minus;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewMinusCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewMinusCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from a resource separate from Text.
			get { return Zaldaren.Design.Properties.Resources.NewMinusCommandTransactionName; }
		}
	}
}
