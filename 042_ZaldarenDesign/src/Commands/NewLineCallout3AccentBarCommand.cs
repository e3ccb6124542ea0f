/*
 * Defines the command that inserts a third line callout variant with an accent bar. It inherits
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
	public sealed class NewLineCallout3AccentBarCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout3AccentBarCommand
		//*********************************
		private NewLineCallout3AccentBarCommand()
		{
			// The constructor is private, so outside code can't create an instance with new. It
			// clears the shortcut to Shortcut.None, sets Events to ProjectEvent.None, and pairs
			// the accent-bar shape class with its renderer kind.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout3AccentBar);

			ShapeType = typeof(LineCallout3AccentBarShape);
			ShapeRendererType = ShapeRendererType.LineCallout3AccentBar;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3AccentBarCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title reuses the Text resource, so both read the same.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3AccentBarCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// Only the undo transaction name has a resource separate from Text.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3AccentBarCommandTransactionName; }
		}
	}
}
