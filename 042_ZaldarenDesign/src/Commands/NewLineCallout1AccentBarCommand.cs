/*
 * Defines the command that inserts a first line callout variant with an accent bar. It inherits
 * its drawing behaviour from NewDrawingShapeCommand and sets the shortcut, events, image, shape
 * class, renderer kind and strings.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLineCallout1AccentBarCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout1AccentBarCommand
		//*********************************
		private NewLineCallout1AccentBarCommand()
		{
			// The constructor is private, so outside code can't create an instance with new. The
			// shortcut is Shortcut.None and Events is ProjectEvent.None, and the shape class and
			// renderer kind both name the accent-bar variant.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout1AccentBar);

			ShapeType = typeof(LineCallout1AccentBarShape);
			ShapeRendererType = ShapeRendererType.LineCallout1AccentBar;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1AccentBarCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title returns the Text resource, so both show the same words.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1AccentBarCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// Only the undo transaction name has a resource separate from Text.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1AccentBarCommandTransactionName; }
		}
	}
}
