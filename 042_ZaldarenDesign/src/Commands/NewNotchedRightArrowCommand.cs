/*
 * Defines the command that inserts a notched right-pointing arrow. It inherits its drawing
 * behaviour from NewDrawingShapeCommand and supplies only the image, the shape class, the renderer
 * kind and the localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewNotchedRightArrowCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewNotchedRightArrowCommand
		//*********************************
		internal NewNotchedRightArrowCommand()
		{
			// The constructor sets inherited members only. The shape class and the renderer kind
			// both name the notched right arrow, and they must be changed together if the variant
			// changes.
			Image = Resources.StockResources.GetSharedImage(StockImages.NotchedRightArrowShape);

			ShapeType = typeof(NotchedRightArrowShape);
			ShapeRendererType = ShapeRendererType.NotchedRightArrow;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewNotchedRightArrowCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewNotchedRightArrowCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string, separate from the label
			// and the tooltip title.
			get { return Zaldaren.Design.Properties.Resources.NewNotchedRightArrowCommandTransactionName; }
		}
	}
}
