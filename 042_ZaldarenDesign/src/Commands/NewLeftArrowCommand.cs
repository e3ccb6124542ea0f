/*
 * Defines the command that inserts a left-pointing arrow. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and only fills in the image, the shape class, the renderer kind and the
 * localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLeftArrowCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLeftArrowCommand
		//*********************************
		internal NewLeftArrowCommand()
		{
			// The constructor sets inherited members only. ShapeType and ShapeRendererType both
			// refer to the left-arrow variant and are changed together.
			Image = Resources.StockResources.GetSharedImage(StockImages.LeftArrowShape);

			ShapeType = typeof(LeftArrowShape);
			ShapeRendererType = ShapeRendererType.LeftArrow;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLeftArrowCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewLeftArrowCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction gets its own resource string, separate from the label and
			// tooltip title.
			get { return Zaldaren.Design.Properties.Resources.NewLeftArrowCommandTransactionName; }
		}
	}
}
