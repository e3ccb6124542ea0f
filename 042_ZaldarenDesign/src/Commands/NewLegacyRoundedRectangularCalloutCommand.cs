/*
 * Defines the command that inserts a legacy rounded rectangular callout. It inherits its drawing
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
	public sealed class NewLegacyRoundedRectangularCalloutCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLegacyRoundedRectangularCalloutCommand
		//*********************************
		private NewLegacyRoundedRectangularCalloutCommand()
		{
			// The constructor is private, so code outside the class can't create an instance with
			// new. It clears the shortcut to Shortcut.None and sets Events to ProjectEvent.None
			// before assigning the rounded-rectangle image, shape class and renderer kind.
			Shortcut = Shortcut.None;

			Events = ProjectEvent.None;
			
			Image = Resources.StockResources.GetSharedImage(StockImages.LegacyRoundedRectangularCallout);

			ShapeType = typeof(LegacyRoundedRectangularCalloutShape);
			ShapeRendererType = ShapeRendererType.LegacyRoundedRectangularCallout;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLegacyRoundedRectangularCalloutCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// The tooltip title reuses the Text resource, so the label and title read the same.
			get { return Zaldaren.Design.Properties.Resources.NewLegacyRoundedRectangularCalloutCommandText; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is the one string with its own resource.
			get { return Zaldaren.Design.Properties.Resources.NewLegacyRoundedRectangularCalloutCommandTransactionName; }
		}
	}
}
