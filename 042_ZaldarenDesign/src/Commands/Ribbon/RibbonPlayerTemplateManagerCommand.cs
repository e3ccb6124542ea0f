/*
 * Ribbon entry for the player template manager. It keeps the base command's execute and update
 * logic and only forces the button to be visible.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPlayerTemplateManagerCommand : PlayerTemplateManagerCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.Player;

	public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.RibbonPlayerTemplateManagerCommandToolTipTitle;

	protected RibbonPlayerTemplateManagerCommand()
	{
		base.Events = ProjectEvent.CurrentProjectChanged;
		base.Image = StockResources.GetSharedImage(StockImages.ZaldarenPlayer);
		base.QuickAccessKey = "PP";
	}

	protected override void OnExecute(params object[] values)
	{
		base.OnExecute();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Set after the base update, so it overrides whatever visibility the base chose.
		base.Visible = true;
	}
}
