/*
 * Defines the command that inserts a moon shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and supplies only the image, the shape class, the renderer kind and three
 * localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewMoonCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewMoonCommand
		//*********************************
		internal NewMoonCommand()
		{
			// The constructor sets inherited members only. ShapeType and ShapeRendererType both
			// refer to the moon variant and are changed together.
			Image = Resources.StockResources.GetSharedImage(StockImages.MoonShape);

			ShapeType = typeof(MoonShape);
			ShapeRendererType = ShapeRendererType.Moon;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewMoonCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewMoonCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction gets its own resource string, distinct from the label.
			get { return Zaldaren.Design.Properties.Resources.NewMoonCommandTransactionName; }
		}
	}
}
