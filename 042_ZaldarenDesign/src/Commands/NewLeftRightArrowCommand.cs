/*
 * Defines the command that inserts a double-headed left-right arrow. It inherits its drawing
 * behaviour from NewDrawingShapeCommand and supplies only the image, the shape class, the renderer
 * kind and the localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLeftRightArrowCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLeftRightArrowCommand
		//*********************************
		internal NewLeftRightArrowCommand()
		{
			// The constructor only assigns inherited members. The shape class and the renderer
			// kind both name the left-right arrow, and they differ from NewLeftArrowCommand in
			// just these values.
			Image = Resources.StockResources.GetSharedImage(StockImages.LeftRightArrowShape);

			ShapeType = typeof(LeftRightArrowShape);
			ShapeRendererType = ShapeRendererType.LeftRightArrow;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLeftRightArrowCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewLeftRightArrowCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string.
			get { return Zaldaren.Design.Properties.Resources.NewLeftRightArrowCommandTransactionName; }
		}
	}
}
