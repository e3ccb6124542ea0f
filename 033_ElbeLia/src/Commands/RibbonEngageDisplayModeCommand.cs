/*
 * Engage variant of the web-object display-mode command with its own tooltip. After the base
 * refresh, it also updates the related auto-play, browser-label, browser-controls, window-size and
 * load-mode commands so they re-evaluate their state.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageDisplayModeCommand : RibbonWebObjectDisplayModeCommand
	{
		private RibbonEngageDisplayModeCommand()
		{ }

		public override string ToolTipTitle
		{
			get { return Properties.Resources.EngageDisplayModeToolTip; }
		}

		protected override void UpdateCommands()
		{
			base.UpdateCommands();
			// Each dependent command is looked up by its registered name and updated with a null
			// argument.
			Command.GetCommand("RibbonWebObjectPlayAutomatically").Update(null);
			Command.GetCommand("RibbonWebObjectBrowserLabel").Update(null);
			Command.GetCommand("RibbonEngageBrowserControls").Update(null);
			Command.GetCommand("RibbonEngageWindowSize").Update(null);
			Command.GetCommand("RibbonEngageLoadMode").Update(null);
		}
	}
}
