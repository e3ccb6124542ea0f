/*
 * Engage-named variant of the web-object width command that adds no behavior.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageWidthCommand : RibbonWebObjectWidthCommand
	{
		public RibbonEngageWidthCommand() { }
	}
}
