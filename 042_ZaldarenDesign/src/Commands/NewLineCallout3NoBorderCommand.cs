/*
 * Defines the command that inserts a third line callout variant without a border. It inherits its
 * drawing behaviour from NewDrawingShapeCommand and sets the shortcut, events, image, shape class,
 * renderer kind and strings.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLineCallout3NoBorderCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout3NoBorderCommand
		//*********************************
		private NewLineCallout3NoBorderCommand()
		{
			// The constructor is private, so no outside code can create an instance with new.
			// Shortcut is Shortcut.None and Events is ProjectEvent.None, and the no-border shape
			// class is paired with its matching renderer kind.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout3NoBorder);

			ShapeType = typeof(LineCallout3NoBorderShape);
			ShapeRendererType = ShapeRendererType.LineCallout3NoBorder;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3NoBorderCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title returns the Text resource, so label and title are identical.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3NoBorderCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is the one string with its own resource.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3NoBorderCommandTransactionName; }
		}
	}
}
