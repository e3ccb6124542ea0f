/*
 * Defines the command that inserts a first line callout variant without a border. It inherits its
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
	public sealed class NewLineCallout1NoBorderCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout1NoBorderCommand
		//*********************************
		private NewLineCallout1NoBorderCommand()
		{
			// The constructor is private, so no outside code can create an instance with new.
			// Shortcut is Shortcut.None and Events is ProjectEvent.None, and the no-border shape
			// class is paired with its renderer kind.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout1NoBorder);

			ShapeType = typeof(LineCallout1NoBorderShape);
			ShapeRendererType = ShapeRendererType.LineCallout1NoBorder;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1NoBorderCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title returns the Text resource, so the label and title show identical
			// wording.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1NoBorderCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is the one string with its own resource.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1NoBorderCommandTransactionName; }
		}
	}
}
