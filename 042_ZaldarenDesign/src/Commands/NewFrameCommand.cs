/*
 * Defines the command that inserts a frame shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and supplies only the toolbar image, the shape class, the renderer kind
 * and three localized strings.
 */
using System.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewFrameCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewFrameCommand
		//*********************************
		internal NewFrameCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the shape class as a
			// Type and ShapeRendererType gives the renderer kind, and both refer to the frame
			// here.
			Image = Resources.StockResources.GetSharedImage(StockImages.FrameShape);

			ShapeType = typeof(FrameShape);
			ShapeRendererType = ShapeRendererType.Frame;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewFrameCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewFrameCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from its own resource string, separate from the ones
			// used by Text and ToolTipTitle.
			get { return Zaldaren.Design.Properties.Resources.NewFrameCommandTransactionName; }
		}
	}
}
