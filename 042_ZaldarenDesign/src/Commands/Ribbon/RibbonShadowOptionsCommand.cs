/*
 * Opens the format-shape panel on its shadow tool when there is a current slide and the formatter
 * context holds at least one shape.
 */
using Zaldaren.Resources;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonShadowOptionsCommand : BaseCommand
	{
		internal RibbonShadowOptionsCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.ShadowShift );
			Enabled = true;
		}

		public override string Text => Resources.RibbonShadowOptionsCommandText;

		public override string ToolTipTitle => Resources.RibbonShadowOptionsCommandToolTipTitle;

		protected override void OnExecute( params object[] values )
		{
			// Enabled state follows only slide editing, so execution checks the slide and the
			// shape count again before opening the panel.
			if (  ProjectProvider.CurrentSlide != null && FormatterContext.Shapes.Count > 0 )
			{
				FormatShape.Show( ToolType.Shadow );
			}
		}

		protected override void OnUpdate()
		{
			// Does not look at the shape selection, so the command can be enabled while no shapes
			// are selected.
			Enabled = EditingSlide;
			Visible = true;
		}
	}
}
