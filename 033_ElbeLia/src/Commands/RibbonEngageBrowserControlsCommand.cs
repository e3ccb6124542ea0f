/*
 * Engage-named variant of the web-object browser-controls command that adds no behavior.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageBrowserControlsCommand : RibbonWebObjectBrowserControlsCommand
	{
		private RibbonEngageBrowserControlsCommand()
		{ }
	}
}
