/*
 * Engage-named variant of the web-object height command that adds no behavior.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageHeightCommand : RibbonWebObjectHeightCommand
	{
		public RibbonEngageHeightCommand() { }
	}
}
