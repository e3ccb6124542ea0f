/*
 * Engage-named variant of the web-object window-size command that adds no behavior.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageWindowSizeCommand : RibbonWebObjectWindowSizeCommand
	{
		private RibbonEngageWindowSizeCommand()
		{ }
	}
}
