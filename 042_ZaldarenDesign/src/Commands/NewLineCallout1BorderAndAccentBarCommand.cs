/*
 * Defines the command that inserts a first line callout variant with both a border and an accent
 * bar. It inherits its drawing behaviour from NewDrawingShapeCommand and sets the shortcut,
 * events, image, shape class, renderer kind and strings.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLineCallout1BorderAndAccentBarCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLineCallout1BorderAndAccentBarCommand
		//*********************************
		private NewLineCallout1BorderAndAccentBarCommand()
		{
			// The constructor is private, so no outside code can create an instance with new. It
			// clears the shortcut to Shortcut.None, sets Events to ProjectEvent.None, and pairs
			// the border-and-accent-bar shape class with its renderer kind.
			Shortcut = Shortcut.None;
			
			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LineCallout1BorderAndAccentBar);

			ShapeType = typeof(LineCallout1BorderAndAccentBarShape);
			ShapeRendererType = ShapeRendererType.LineCallout1BorderAndAccentBar;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1BorderAndAccentBarCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title reuses the Text resource, so label and title match.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1BorderAndAccentBarCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction name is the one string with its own resource.
			get { return Zaldaren.Design.Properties.Resources.NewLineCallout1BorderAndAccentBarCommandTransactionName; }
		}
	}
}
