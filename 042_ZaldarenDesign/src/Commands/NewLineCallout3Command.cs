/*
 * Defines the command that inserts the plain third line callout variant. It inherits its drawing
 * behaviour from NewDrawingShapeCommand and sets the shortcut, events, image, shape class,
 * renderer kind and localized strings.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLineCallout3Command : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout3Command
		//*********************************
		private NewLineCallout3Command()
		{
			// The constructor is private, so outside code can't create an instance with new. It
			// sets the shortcut to Shortcut.None and Events to ProjectEvent.None, then pairs the
			// plain variant's shape class with its renderer kind.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout3);

			ShapeType = typeof(LineCallout3Shape);
			ShapeRendererType = ShapeRendererType.LineCallout3;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3CommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title reuses the Text resource, so both show the same words.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3CommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// Only the undo transaction name has a resource separate from Text.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout3CommandTransactionName; }
		}
	}
}
