/*
 * Quick-styles ribbon command for shapes, with a popup of styles. Its update keeps the shape base
 * command's result and only narrows it. Picking a style asks the "RibbonShapeQuickStyles" command
 * to update. The popup is created and subscribed once, on first read, and is disposed with the
 * command.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonQuickStylesCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
	{
		private QuickStylesRibbonPopup popup;

		internal RibbonQuickStylesCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.QuickStyles);
			QuickAccessKey = "SS";
		}
	
		public override string Text => Properties.Resources.RibbonQuickStylesCommandText;
	
		public override string ToolTipTitle => Properties.Resources.RibbonQuickStylesCommandToolTipTitle;

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// The extra checks require a current slide, at least one shape, no non-visual item
			// selected, and no dummy shapes among those to format. Fill or outline support must
			// not be reported as False, so a mixed state still passes.
			if (Enabled)
			{
				Enabled = ProjectProvider.CurrentSlide != null
					&& UI.Ribbon.FormatterContext.Shapes.Count > 0
					&& !UI.Ribbon.FormatterContext.NonVisualIsSelected
					&& (UI.Ribbon.FormatterContext.SupportsEffect(VisualEffect.Fill) != Enums.BoolState.False
						|| UI.Ribbon.FormatterContext.SupportsEffect(VisualEffect.Outline) != Enums.BoolState.False)
					&& !UI.Ribbon.FormatterContext.ShapesToFormat.OfType<IDummyShape>().Any();
			}
		}

		private void popup_QuickStyleSelected(object sender, QuickStyleEventArgs e)
		{
			GetCommand("RibbonShapeQuickStyles").Update(null);
		}

		public IRibbonPopup Popup
		{
			get
			{

				if (popup == null)
				{
					popup = new QuickStylesRibbonPopup();
					popup.QuickStyleSelected += popup_QuickStyleSelected;
				}
				return popup;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && popup is not null)
			{
				popup.Dispose();
				popup = null;
			}
		}
	}
}
