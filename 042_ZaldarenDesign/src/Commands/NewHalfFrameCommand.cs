/*
 * Defines the command that inserts a half-frame shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and supplies only the toolbar image, the shape class, the renderer kind
 * and the localized strings.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewHalfFrameCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewHalfFrameCommand
		//*********************************
		internal NewHalfFrameCommand()
		{
			// The constructor sets inherited members only. ShapeType and ShapeRendererType both
			// name the half-frame variant, and they differ from NewFrameCommand in just these two
			// values and the image.
			Image = Resources.StockResources.GetSharedImage(StockImages.HalfFrameShape);
			
			ShapeType = typeof(HalfFrameShape);
			ShapeRendererType = ShapeRendererType.HalfFrame;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewHalfFrameCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewHalfFrameCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction name comes from a resource of its own, not from Text.
			get { return Zaldaren.Design.Properties.Resources.NewHalfFrameCommandTransactionName; }
		}
	}
}
