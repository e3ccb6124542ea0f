/*
 * Defines the command that inserts a legacy oval callout. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and sets the shortcut, events, image, shape class, renderer kind and
 * localized strings.
 */
using System.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLegacyOvalCalloutCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLegacyOvalCalloutCommand
		//*********************************
		private NewLegacyOvalCalloutCommand()
		{
			// The constructor is private, so outside code can't create an instance with new.
			// Shortcut is cleared to Shortcut.None, and Events is set to ProjectEvent.None before
			// the image and the shape and renderer pair are assigned.
			Shortcut = Shortcut.None;

			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LegacyOvalCallout);

			ShapeType = typeof(LegacyOvalCalloutShape);
			ShapeRendererType = ShapeRendererType.LegacyOvalCallout;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLegacyOvalCalloutCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title reuses the Text resource, so the label and the title show the same
			// string.
			get { return Zaldaren.Design.Properties.Resources.NewLegacyOvalCalloutCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// Only the undo transaction name has a resource of its own.
			get { return Zaldaren.Design.Properties.Resources.NewLegacyOvalCalloutCommandTransactionName; }
		}
	}
}
